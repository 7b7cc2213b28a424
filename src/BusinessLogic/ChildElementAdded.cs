/*
 * Delegate type for a notification carrying one child element handler that was added.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic {
	public delegate void ChildElementAdded(IElementHandler Element);
}
