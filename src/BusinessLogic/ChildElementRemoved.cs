/*
 * Delegate type for a notification carrying one child element handler that was removed.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic {
	public delegate void ChildElementRemoved(IElementHandler Element);
}
