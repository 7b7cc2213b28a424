/*
 * Contract for one node of the element hierarchy: its wrapped IElement, parent, children, name and
 * image key. It also declares the events a tree node listens to, raised when children are added or
 * removed, when the name changes and when dragability changes.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel; // for PropertyChangedEventArgs
	using torneTec.FlexRayMM.DataManager.Interfaces;

	public interface IElementHandler {
		ICollection<IElementHandler> Children { get; }

		IElement Element { get; }

		event EventHandler<ElementHandlerChildEventArgs> ChildElementAddedEvent;

		event EventHandler<ElementHandlerChildEventArgs> ChildElementRemovedEvent;

		event DragableChanged DragableChangedEvent;

		event PropertyChangedEventHandler NameChangedEvent;

		IElementHandler Parent { get; }

		string Name { get; }

		string ImageKey { get; }

		IEnumerable<IElementHandler> AllChildren { get; }

		void SynchronizeChildren();

		void SynchronizeBranch();

		string GetHandlerId();

		bool IsDragable();
		bool IsLocked();
		/// <summary>
		/// ElementHandlerGroupList keys its dictionary by this value, so handlers with an equal
		/// GroupId under one tree node share a single child node.
		/// </summary>
		String GroupId { get; }
	}
}
