/*
 * Describes one boolean property feature of ElementType elements and writes it across node trees.
 * The display text is returned by ToString. Two SelectedElementFilter instances are built from the
 * same condition, one with the flag false and one with true. SetProperties picks one of them by
 * the value being written, walks the nodes and sets the named property on each matching element's
 * parameter provider through TypeDescriptor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.GUI.CommonControls;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal class FeatureDescription<ElementType> : IFeatureDescription where ElementType : ElementHandler
    {
        private string text;
        private ITreeViewFilter leftTreeViewFilter, rightTreeViewFilter;
        private string propertyName;
        public FeatureDescription(string text, string propertyName, ConditionPassed<ElementType> condition)
        {
            this.text = text;
            this.leftTreeViewFilter = new SelectedElementFilter<ElementType>(condition, false);
            this.rightTreeViewFilter = new SelectedElementFilter<ElementType>(condition, true);
            this.propertyName = propertyName;
        }

        #region IFeatureDescription Members

        public ITreeViewFilter LeftTreeViewFilter
        {
            get { return this.leftTreeViewFilter; }
        }

        public ITreeViewFilter RightTreeViewFilter
        {
            get { return this.rightTreeViewFilter; }
        }

        #endregion
       
        #region Object overrides

        public override string ToString()
        {
            return this.text;
        }

        #endregion

        #region IFeatureDescription Members <!-- Interface methods-->
        public bool SetProperties(IEnumerable<IFilterTreeNode> treeNodes, bool value)
        {
            ITreeViewFilter SelectedFilter;
            bool PropertyChanged = false;
            // Writing true selects the left filter, writing false the right filter.
            if (value == true)
                SelectedFilter = this.leftTreeViewFilter;
            else
                SelectedFilter = this.rightTreeViewFilter;

            bool checkChildrenIfFalse;

            foreach (IFilterTreeNode treeNode in treeNodes)
            {
                // A matching element gets the property written; a matching node that is not an
                // ElementType is descended into instead. A rejected node is descended into only
                // when the filter sets checkChildrenIfFalse.
                if (SelectedFilter.isTrue(treeNode, out checkChildrenIfFalse))
                {
                    ElementType element = treeNode as ElementType;
                    if (element != null)
                    {
                        if (this.SetProperty(element, value))
                            PropertyChanged = true;
                    }
                    else if (this.SetProperties(treeNode.Children, value))
                        PropertyChanged = true;
                }
                else
                {
                    if (checkChildrenIfFalse)
                        if (this.SetProperties(treeNode.Children, value))
                            PropertyChanged = true;
                }
            }
            // True when at least one writable property was set, even if the new value equalled the
            // old one; an empty sequence gives false.
            return PropertyChanged;
        }
        #endregion

        #region Private Methods
        private bool SetProperty(ElementType elementHandler,bool value)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(elementHandler.GetParameterProvider());
            // The lookup is case-sensitive; a name the provider lacks makes Find return null, and
            // the IsReadOnly check then throws.
            PropertyDescriptor property = properties.Find(this.propertyName, false);
            // A read-only property is left unchanged and reported as not set.
            if (!property.IsReadOnly)
            {
                property.SetValue(elementHandler.GetParameterProvider(), value);
                return true;
            }
            return false;
        }
        #endregion
    }
}
