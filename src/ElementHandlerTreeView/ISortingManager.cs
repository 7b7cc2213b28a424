/*
 * Sorting contract: a Sorted switch, a replaceable element handler comparer and an explicit Sort
 * call.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView {
	using System.Collections.Generic;

	using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;

	internal interface ISortingManager {
		void Sort();

		bool Sorted { get; set; }
		IComparer<IElementHandler> ElementHandlerSorter { get; set; }
	}
}
