using System;
using System.Collections.Generic;
using System.ComponentModel;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;
using torneTec.FlexRayMM.GUI.InternalDesign.Filters;
using torneTec.FlexRayMM.GUI.CommonControls;
using System.Windows.Forms;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign
{
    /// <summary>
    /// The feature description is used to set a property value in the given tree view nodes.
    /// Two filters are required: The left one will identify the nodes 
    /// to set if this property is to be set to true, the right one those 
    /// to set if this property is to be set to false. The same nodes are not allowed 
    /// to be selected by both filters.
    /// </summary>
    /// <typeparam name="ElementType">Type of tree view nodes to be processed.</typeparam>
    class FeatureDescription<ElementType> : IFeatureDescription
        where ElementType : ElementHandler
    {
        /// <summary>
        /// Constructor of a feature description.
        /// </summary>
        /// <typeparam name="ElementHandlerType">Type of the filter used.</typeparam>
        /// <param name="text">Description to be displayed to the user.</param>
        /// <param name="propertyName">Property name of the filter to be set.</param>
        /// <param name="condition">Condition to be checked by the filter node.</param>
        public FeatureDescription(string text, string propertyName, ElementSelectionPanel.ConditionPassed<ElementType> condition)
        {
            Text = text;
            // Both filters share one condition. The boolean argument is what tells them apart: the
            // left filter (false) is used when setting to true, the right (true) when setting to
            // false.
            LeftTreeViewFilter = new SelectedElementFilter<ElementType>(condition, false);
            RightTreeViewFilter = new SelectedElementFilter<ElementType>(condition, true);
            PropertyName = propertyName;
        }

        /// <summary>
        /// Returns the filter to be used false if the property is to be set true.
        /// </summary>
        public ITreeViewFilter LeftTreeViewFilter { get; private set; }

        /// <summary>
        /// Returns the filter to be used true if the property is to be set false.
        /// </summary>
        public ITreeViewFilter RightTreeViewFilter { get; private set; }

        /// <summary>
        /// Returns the description of the feature. This description should be
        /// displayed to the user.
        /// </summary>
        private string Text { get; set; }

        /// <summary>
        /// Returns the property name of this feature.
        /// The boolean parameter of this property is set to true or false.
        /// </summary>
        private string PropertyName { get; set; }

        /// <summary>
        /// Returns the label of this feature so that it can be added to a combo box.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Combo boxes show items by ToString, so this text is what the user sees.
            return Text;
        }

        /// <summary>
        /// This method sets the property name of all nodes that are found to be true by one 
        /// of the two filters. If the filters find none, this method does not change the nodes at all.
        /// </summary>
        /// <param name="treeNodes">The nodes being checked and set.</param>
        /// <param name="value">If this parameter is true, all nodes satisfying the property 
        /// defined by LeftTreeViewFilter will change the property to true and all nodes 
        /// satisfying the defined by RightTreeViewFilter will change the property to false 
        /// and vice versa.</param>
        /// <returns>True if there were any changes.</returns>
        public bool SetProperties(System.Collections.Generic.IEnumerable<IFilterTreeNode> treeNodes, bool value)
        {
            // Get the filter according to value
            // If value is true, the nodes satisfying the property defined by
            // LeftTreeViewFilter will change the property to true (see help above).
            ITreeViewFilter filter = value ? LeftTreeViewFilter : RightTreeViewFilter;

            // This stays false for an empty node list or when no node anywhere in the subtree is
            // writable. Recursive results are OR-ed in, so one change at any depth makes the whole
            // call return true.
            bool isModified = false;

            // Iterate over all tree nodes and update their properties
            foreach (IFilterTreeNode node in treeNodes)
            {
                // This must be assigned before the out call. The filter overwrites it, and it is
                // read only when the filter returns false.
                bool passedOrNotEmpty = false;

                // Check the filter condition
                if (filter.isTrue(node, out passedOrNotEmpty))
                {
                    // If the node is of the element type... 
                    ElementType eh = node as ElementType;
                    // The as-cast yields null for nodes of any other type, which sends them to the
                    // children branch.
                    if (eh != null)
                    {
                        // ... then update the node
                        if (SetProperty(eh, value))
                            isModified = true;
                    }

                    // Anyway, continue update the children
                    else
                    {
                        // A node can pass the filter without being of the element type. Its
                        // children are then checked with the same filter and value, so matches
                        // deeper in the tree still get set.
                        if (SetProperties(node.Children, value))
                            isModified = true;
                    }
                }
                else
                {
                    // If the filter tells the parent of a match or a non-empty subtree
                    // modify the child subtree
                    if (passedOrNotEmpty)
                    {
                        // A node can fail the filter itself while its subtree still holds matches.
                        // In that case only its children are processed, and the node is left
                        // unchanged.
                        if (SetProperties(node.Children, value))
                            isModified = true;
                    }
                }
            }

            return isModified;
        }

        /// <summary>
        /// This method sets the property of the tree node if it is writable.
        /// </summary>
        /// <param name="elementHandler">Current tree node.</param>
        /// <param name="value">Value of the property value to be set.</param>
        /// <returns>True if the tree node was set else false.</returns>
        private bool SetProperty(ElementType elementHandler, bool value)
        {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(elementHandler.GetParameterProvider()).Find(PropertyName, false);
            // The property is looked up case-sensitively on the parameter provider, not on the
            // handler. A writable property counts as a change even if it already holds the value,
            // so the caller may be told of a change that left nothing different.
            if (!pd.IsReadOnly)
            {
                // The value is written to the parameter provider object, which is fetched again
                // here, not to the tree node itself.
                pd.SetValue(elementHandler.GetParameterProvider(), value);
                return true;
            }
            else
                return false;
        }
    }
}
