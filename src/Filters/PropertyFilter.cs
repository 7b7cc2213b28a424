namespace torneTec.FlexRayMM.GUI.InternalDesign.Filters
{
    using torneTec.FlexRayMM.GUI.CommonControls;
    using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
    using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Instances of this class represent a filter, which leads to show only 
    /// those tree nodes, which implement the element handler property with a given name 
    /// with a given value. The value of the element is once retrieved by a getter and compared 
    /// to a given value.
    /// </summary>
    internal class PropertyFilter<T> : ITreeViewFilter
    {
        /// <summary>
        /// Property name
        /// </summary>
        private string name;

        /// <summary>
        /// Property Values
        /// </summary>
        private IEnumerable<object> values;

        /// <summary>
        /// Instances of this class represent a filter, which leads to show only 
        /// those tree nodes, which implement the element handler property with a given name 
        /// with a given value. The value of the element is once retrieved by a getter and compared 
        /// to a given value.
        /// </summary>
        /// <param name="propertyName">Name of the checked Parameter</param>
        /// <param name="values">Values for filtering</param>
        public PropertyFilter(string propertyName, params object[] values)
        {
            this.name = propertyName;
            // A null array, as from passing a single null argument, becomes a one-element list.
            // The filter then matches nodes whose property value is null.
            this.values = values ?? new object[] { null };
        }

        /// <summary>
        /// Returns whether the given element has a property with a given name. If the element does not have one, the values of the parent
        /// elements in the Tree will be tested. 
        /// </summary>
        /// <param name="EHandler">Element Handler</param>
        /// <param name="checkChildrenIfFalse">Indicator for checking childrens</param>
        /// <returns>True if a property with a given name has one of the expected values; otherwhise false</returns>
        public bool isTrue(IFilterTreeNode EHandler, out bool checkChildrenIfFalse)
        {
            checkChildrenIfFalse = false;

            // Nodes that are not of type T defer to their nearest ancestor of type T. If no
            // ancestor is of type T, the root accepts the node, so it is shown.
            if (EHandler is T)
            {
                object propertyObject = GetPropertyObject(EHandler);
                // A property that does not exist, or that is not browsable, rejects the node.
                PropertyDescriptor filterProperty = TypeDescriptor.GetProperties(propertyObject).Find(this.name, false);
                return filterProperty != null && filterProperty.IsBrowsable && this.MatchsOne(filterProperty.GetValue(propertyObject));
            }

            // checkChildrenIfFalse is always left false here, because no branch in this method
            // sets it to true.
            return (EHandler.Parent == null) || this.isTrue(EHandler.Parent, out checkChildrenIfFalse);
        }

        /// <summary>
        /// Get the property Object
        /// </summary>
        /// <param name="EHandler"></param>
        /// <returns>Element Handler</returns>
        private static object GetPropertyObject(IFilterTreeNode EHandler)
        {
            ElementHandler eHandler = EHandler as ElementHandler;
            if (eHandler != null) return eHandler.GetParameterProvider();
            return EHandler;
        }

        /// <summary>
        /// Helper Method
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool MatchsOne(object value)
        {
            // Equality uses the element's value.Equals, so a boxed int 1 does not match a long 1L.
            Predicate<object> predicate = (value == null) ? (new Predicate<object>(PropertyFilter<T>.IsNull)) : (new Predicate<object>(value.Equals));

            foreach (object currentValue in this.values)
            {
                if (predicate(currentValue))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Helper for checks null 
        /// </summary>
        /// <param name="currentValue">The value to be checked</param>
        /// <returns>True if the Current value is null; Otherwise False.</returns>
        static bool IsNull(object currentValue)
        {
            return (currentValue == null);
        }
    }

    /// <summary>
    /// Filter that not show any data
    /// </summary>
    internal class EmptyDataTreeViewFilter : torneTec.FlexRayMM.GUI.CommonControls.ITreeViewFilter
    {
        #region ITreeViewFilter Members

        public bool isTrue(torneTec.FlexRayMM.GUI.CommonControls.IFilterTreeNode EHandler, out bool checkChildrenIfFalse)
        {
            checkChildrenIfFalse = true;        // Always check the children for nearly all nodes.
            return true;                        // Allow always to show any node to the user.
        }

        #endregion     
    }
}
