/*
 * Combines several filters with a logical AND, so an element passes only if every added filter
 * accepts it, checked in the order added. The first rejecting filter ends the check, and its
 * checkChildrenIfFalse value is passed out unchanged. With no filters every element passes, and
 * checkChildrenIfFalse is true whenever the result is true.
 */
using System;
using System.Collections.Generic;
using torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    class AndDataTreeViewFilter : IDataTreeViewFilter
    {
        ICollection<IDataTreeViewFilter> Filters;
        Boolean CheckChildren;

        public AndDataTreeViewFilter(Boolean CheckChildren)
        {
            this.CheckChildren = CheckChildren;
            Filters = new List<IDataTreeViewFilter>();
        }

        /// <summary>
        /// Filters already present by Contains are ignored, so each one runs once per check.
        /// </summary>
        public void AddFilter(IDataTreeViewFilter Filter)
        {
            if (!Filters.Contains(Filter))
            {
                Filters.Add(Filter);
            }
        }

        public Boolean RemoveFilter(IDataTreeViewFilter Filter)
        {
            return Filters.Remove(Filter);
        }


        #region DataTreeViewFilter Members

        public Boolean isTrue(IElementHandler EHandler, out Boolean checkChildrenIfFalse)
        {
            foreach (IDataTreeViewFilter filter in Filters)
            {
                if (!filter.isTrue(EHandler, out checkChildrenIfFalse))
                {   
                    return false;
                }
            }
            checkChildrenIfFalse = true;
            return true;
        }

        #endregion
    }
}
