/*
 * Text search contract in which FindNext takes the search text and returns a bool.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView {
	using System;

	internal interface ITextFinder {
		bool FindNext(String searchText);
	}
}
