/*
 * Adds and removes tree view filters, then applies them through RunFilters.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView {
	internal interface IFilterManager {
		void AddFilter(IDataTreeViewFilter f);
		void RemoveFilter(IDataTreeViewFilter f);
		void RunFilters();
	}
}
