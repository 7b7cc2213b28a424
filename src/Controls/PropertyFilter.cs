/*
 * Tree filter that judges a node by a named property of the nearest node of type T at or above it.
 * With OneMustMatch the property value must equal one of the given values; with NoOneMustMatch it
 * must equal none of them. An ElementHandler is read through its parameter provider and any other
 * node directly. The property descriptor is looked up on the first T node seen and reused for all
 * later nodes.
 */
using System;
using System.Collections.Generic;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using System.Reflection;
using System.ComponentModel;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal class PropertyFilter<T> : ITreeViewFilter
    {
        private delegate bool MatchsDelegation(object value);
        private string name;
        IEnumerable<object> values;
        MatchsDelegation Matchs;
        /// <summary>
        /// Cached from the first T node checked; later nodes are read with this same descriptor, so
        /// they are assumed to expose the same property.
        /// </summary>
        public PropertyDescriptor propDesc = null;
        
        public PropertyFilter(string PropertyName, EPropertyFilterCondition condition, params object[] values)
        {
            this.name = PropertyName;
            // A null array becomes a single null entry, so the filter then tests whether the value
            // is null.
            this.values = values == null ? new object[] { null } : values;
            switch (condition)
            {
                case EPropertyFilterCondition.OneMustMatch:
                    this.Matchs = this.MatchsOne;
                    break;
                case EPropertyFilterCondition.NoOneMustMatch:
                    this.Matchs = this.MatchsNoOne;
                    break;
                default:
                    // Any condition other than the two handled ones is rejected at construction.
                    throw new ArgumentOutOfRangeException("condition");
            }
        }
        #region ITreeViewFilter Members

        public bool isTrue(IFilterTreeNode EHandler, out bool checkChildrenIfFalse)
        {
            // Stays false on every path, including the recursion up the parents, so children of a
            // rejected node are never checked.
            checkChildrenIfFalse = false;
            if (EHandler is T)
            {
                object PropObject = GetPropertyObject(EHandler);

                if (propDesc == null)
                {
                    PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(PropObject);
                    propDesc = properties.Find(this.name, false);
                }
                // A missing or non-browsable property rejects the node.
                if (propDesc != null && propDesc.IsBrowsable)
                    return Matchs(propDesc.GetValue(PropObject));
                else
                    return false;
            }
            else
            {
                // A node that is not a T takes the verdict of its nearest T ancestor; with no such
                // ancestor it passes.
                if (EHandler.Parent != null)
                    return this.isTrue(EHandler.Parent,out checkChildrenIfFalse);
                else
                    return true;
            }
        }

        static private object GetPropertyObject(IFilterTreeNode EHandler)
        {
            ElementHandler element = EHandler as ElementHandler;

            // Element handlers expose their properties through the parameter provider rather than
            // on themselves.
            if (element != null)
                return element.GetParameterProvider();
            else
                return EHandler;
                
        }

        private bool MatchsOne(object value)
        {
            // Equals also compares types, so a boxed int 3 matches a filter value int 3 but not
            // long 3.
            if (value != null)
            {
                foreach (object filter in this.values)
                {
                    if (value.Equals(filter))
                        return true;
                }
                return false;
            }
            else
            {
                // A null property value matches only a null filter entry.
                foreach (object filter in this.values)
                {
                    if (filter == null)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns exactly the negation of MatchsOne for the same value and filter list.
        /// </summary>
        private bool MatchsNoOne(object value)
        {
            if (value != null)
            {
                foreach (object filter in this.values)
                {
                    if (value.Equals(filter))
                        return false;
                }
                return true;
            }
            else
            {
                foreach (object filter in this.values)
                {
                    if (filter == null)
                        return false;
                }
                return true;
            }
        }

        #endregion
    }
}
