/*
 * Contract for a data structure that exposes a root element handler and says whether handlers can
 * be copied, inserted or removed. It also inserts and removes handlers in batches.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic {
	using System.Collections.Generic;
	using System.Threading;

	using torneTec.FlexRayMM.DataManager.Interfaces;

	public interface IDataStructureWrapper {
		// behaviour
		bool CanCopied(IElementHandler Element);

		bool CanInserted(IElementHandler Element);

		bool CanInsertUnderParent(IElementHandler Parent, IElementHandler Element);

		bool CanRemoved(IElementHandler Element);

		void Insert(IEnumerable<IElementHandler> elementHandlers);

		void InsertUnderParent(IElementHandler parent, IEnumerable<IElementHandler> elementHandlers);

		void Remove(IEnumerable<IElementHandler> Elements);

		void ElementParameterChanged();

		#region Properties

		bool MustInsertUnderParent { get; }

		IElementHandler RootElement { get; }

		#endregion

		#region Events

		/// <summary>
		/// FastTreeNodeDataStructure subscribes to this event and, when it is raised, rebuilds its
		/// root node from RootElement.
		/// </summary>
		event ElementHandlerChanged RootElementChangedEvent;

		event ThreadStart ElementParameterChangedEvent;

		#endregion
	}
}
