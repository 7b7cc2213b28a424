/*
 * Orders filter tree nodes by the Name of their ElementHandler, using string CompareTo; a pair
 * where either side is not an ElementHandler counts as equal.
 */
using System;
using System.Collections.Generic;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal class AlphabeticComparer : IComparer<IFilterTreeNode>
    {
        #region IComparer<IFilterTreeNode> Members

        public int Compare(IFilterTreeNode x, IFilterTreeNode y)
        {
            ElementHandler EHx = x as ElementHandler, EHy = y as ElementHandler;
            if (EHx != null && EHy != null)
                return EHx.Name.CompareTo(EHy.Name);
            // Returning 0 leaves non-element pairs, and element/non-element pairs, unordered
            // against each other.
            return 0;
        }

        #endregion
    }
}
