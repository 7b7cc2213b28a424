namespace torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView {
	using torneTec.FlexRayMM.DataManager.Interfaces;

	using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;

	/// <summary>
	/// If you implement this interface you can filter the elements of a hierarchical tree
	/// by a method called isTrue with following parameters:
	/// IElementHandler EHandler: elementhandler to filter
	/// bool checkChildrenIfFalse: will be returned true if your filter don't match but the children can match
	/// 
	/// If checkChildrenIfFalse must return false if you check children as false.
	/// </summary>
	internal interface IDataTreeViewFilter {
		/// <summary>
		/// Returns whether the handler is shown; when false, checkChildrenIfFalse tells whether its
		/// descendants must still be tested.
		/// </summary>
		bool isTrue(IElementHandler EHandler, out bool checkChildrenIfFalse);

	}
}
