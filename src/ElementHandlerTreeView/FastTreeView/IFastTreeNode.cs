/*
 * Minimal node model for a tree view: children, parent, a method that copies text and image key
 * onto a WinForms TreeNode, and change events.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView {
	using System;
	using System.Collections.Generic;

	using System.Windows.Forms;

	public interface IFastTreeNode {
		IList<IFastTreeNode> Children { get; }
		IFastTreeNode Parent { get; }

		void ConfigureTreeNode(TreeNode treeNode);

		event EventHandler<ChildChangedEventArgs> ChildAdded;
		event EventHandler<ChildChangedEventArgs> ChildRemoved;
		event EventHandler ContentChanged;
	}
}
