/*
 * Delegate type that passes both the previous and the new element handler.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic {
	public delegate void ElementHandlerChanged(IElementHandler OldElementHandler, IElementHandler NewElementHandler);
}
