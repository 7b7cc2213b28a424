using System.Collections.Generic;
using torneTec.FlexRayMM.GUI.CommonControls;

namespace torneTec.FlexRayMM.GUI.InternalDesign
{
    /// <summary>
    /// A feature of the element selection dialog: the filters of its two trees and the setting of
    /// its property on the elements.
    /// </summary>
    internal interface IFeatureDescription
    {
        /// <summary>
        /// Gets the filter of the tree with the elements that do not have the feature.
        /// </summary>
        ITreeViewFilter LeftTreeViewFilter { get; }

        /// <summary>
        /// Gets the filter of the tree with the elements that have the feature.
        /// </summary>
        ITreeViewFilter RightTreeViewFilter { get; }

        /// <summary>
        /// Sets the feature's property of the elements (and of the matching elements below them) to
        /// the value; returns whether any element was set.
        /// </summary>
        bool SetProperties(IEnumerable<IFilterTreeNode> treeNodes, bool value);
    }
}
