/*
 * Adapts a generic element handler comparer to the non-generic IComparer by comparing WinForms
 * TreeNode objects. Each node is reduced to the first element handler of the
 * ElementHandlerFastTreeNode behind it, and the wrapped comparer decides the order.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
	using torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView;

	internal class TreeNodeComparer : IComparer {
		private IComparer<IElementHandler> elementHandlerComparer;

		public TreeNodeComparer(IComparer<IElementHandler> elementHandlerComparer) {
			this.elementHandlerComparer = elementHandlerComparer;
		}

		#region IComparer Members

		public int Compare(Object x, Object y) {
			IElementHandler elementHandlerX = GetFirstElementHandler(x);
			IElementHandler elementHandlerY = GetFirstElementHandler(y);

			if (elementHandlerX != null && elementHandlerY != null) {
				return elementHandlerComparer.Compare(elementHandlerX, elementHandlerY);
			} else {
				// If either side yields no element handler, the two count as equal, which leaves
				// their relative order up to the sort.
				return 0; // compares a TreeNode with a TreeNode
			}
		}

		private IElementHandler GetFirstElementHandler(Object obj) {
			// A node not backed by an ElementHandlerFastTreeNode, or one with no handlers, yields
			// null; for a node holding a group, only its first handler decides its position.
			ElementHandlerFastTreeNode treeNode = FastTreeViewHelper.GetFastTreeNode(obj as TreeNode) as ElementHandlerFastTreeNode;
			if (treeNode != null && treeNode.ElementHandlers.Count > 0) {
				return treeNode.ElementHandlers[0];
			} else {
				return null;
			}
		}

		#endregion

		public IComparer<IElementHandler> ElementHandlerComparer {
			get { return this.elementHandlerComparer; }
		}
	}

}
