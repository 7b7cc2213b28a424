/*
 * Maps group ids to the child tree node that displays every element handler of that group, so
 * handlers with the same GroupId are merged into one ElementHandlerFastTreeNode. Callers look a
 * group up before creating a node and remove the entry when the group's last handler leaves.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView {
	using System;
	using System.Collections.Generic;

	using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;

	internal class ElementHandlerGroupList {
		private IDictionary<String, ElementHandlerFastTreeNode> elementHandlerGroupIdToElementHandlerFastTreeNodeDictionary;

		public ElementHandlerGroupList() {
			this.elementHandlerGroupIdToElementHandlerFastTreeNodeDictionary = new Dictionary<String, ElementHandlerFastTreeNode>();
		}

		public ElementHandlerFastTreeNode GetTreeNodeToElementHandlerGroup(IElementHandler elementHandler) {
			ElementHandlerFastTreeNode treeNode;
			// When no node is registered for the group, TryGetValue leaves treeNode at its
			// default, so this returns null; a null GroupId makes the dictionary throw.
			this.elementHandlerGroupIdToElementHandlerFastTreeNodeDictionary.TryGetValue(elementHandler.GroupId, out treeNode);
			return treeNode;
		}

		public void ConnectElementHandlerGroupWithTreeNode(IElementHandler elementHandler, ElementHandlerFastTreeNode treeNode) {
			// Dictionary.Add throws if the group already has a node, which is why the caller looks
			// the group up first.
			this.elementHandlerGroupIdToElementHandlerFastTreeNodeDictionary.Add(elementHandler.GroupId, treeNode);
		}

		public void DisconnectElementHandlerGroupFromTreeNode(IElementHandler elementHandler) {
			this.elementHandlerGroupIdToElementHandlerFastTreeNodeDictionary.Remove(elementHandler.GroupId);
		}

	}
}
