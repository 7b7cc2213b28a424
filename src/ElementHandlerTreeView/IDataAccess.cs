/*
 * Contract for selecting an element handler, reading the current selection, and getting or setting
 * the bound data structure wrapper.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView {
	using System.Collections.Generic;

	using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;

	internal interface IDataAccess {
		void SelectElementHandler(IElementHandler elementHandler);
		ICollection<IElementHandler> SelectedElementHandlers { get; }
		IDataStructureWrapper DataStructure { get; set; }
	}
}
