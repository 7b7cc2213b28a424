/*
 * Base for wrappers around a tree of element handlers. Subclasses supply the root element and the
 * insert, remove and copy rules, while this class turns a path of handler IDs into an element and
 * raises two events. Path lookup walks down from the root, synchronizing each level's children
 * before it searches them. A parameter change marks the project component as changed, when one is
 * held, and then notifies subscribers.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using torneTec.FlexRayMM.ProjectManager.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    internal abstract class AbstractDataStructureWrapper : IDataStructureWrapper
    {
        /// <summary>
        /// May be null; it is used only to set IsChanged when a parameter changes.
        /// </summary>
        private IChangableProjectComponent chProjComp;

        public AbstractDataStructureWrapper(IChangableProjectComponent chProjComp)
        {
            this.chProjComp = chProjComp;
        }


        /// <summary>
        /// Each ID picks a child of the previous match, starting among the root's children, so the
        /// path ["a","b"] returns child "b" of root child "a". A missing ID returns null, and so
        /// does an empty path, since the loop never runs.
        /// </summary>
        protected IElementHandler GetElementToPath(List<string> Path)
        {
            RootElement.SynchronizeChildren();
            ICollection<IElementHandler> childs = RootElement.Children;
            IElementHandler elementHandler = null;
            foreach (string id in Path)
            {
                elementHandler = GetElementWithTheID(childs, id);
                if (elementHandler != null)
                {
                    elementHandler.SynchronizeChildren();
                    childs = elementHandler.Children;
                }
                else
                {
                    return null;
                }
            }
            return elementHandler;
        }

        /// <summary>
        /// Linear search by handler ID; with duplicate IDs the first one enumerated wins, and no
        /// match returns null.
        /// </summary>
        protected IElementHandler GetElementWithTheID(ICollection<IElementHandler> List, string id)
        {
            foreach (IElementHandler elem in List)
            {
                if (elem.GetHandlerId().Equals(id))
                {
                    return elem;
                }
            }
            return null;
        }
        #region EventsStuff

        public abstract bool CanCopied(IElementHandler Element);

        public abstract bool CanInserted(IElementHandler Element);

        public abstract bool CanInsertUnderParent(IElementHandler Parent, IElementHandler Element);

        public abstract bool CanRemoved(IElementHandler Element);

        public abstract void Insert(IEnumerable<IElementHandler> elementHandlers);

        public abstract void InsertUnderParent(IElementHandler Parent, IEnumerable<IElementHandler> elementHandlers);

        public abstract bool MustInsertUnderParent
        {
            get;
        }

        public abstract void Remove(IEnumerable<IElementHandler> Elements);

        public abstract IElementHandler RootElement
        {
            get;
        }

        private ElementHandlerChanged rootElementChanged;

        public event ElementHandlerChanged RootElementChangedEvent
        {
            add
            {
                // Locking on this keeps concurrent add and remove calls from losing a handler.
                lock (this)
                {
                    rootElementChanged += value;
                }
            }
            remove
            {
                lock (this)
                {
                    rootElementChanged -= value;
                }
            }
        }

        protected void OnRootElementChangedEvent(IElementHandler OldRootElement, IElementHandler NewRootElement)
        {
            if (rootElementChanged != null)
            {
                rootElementChanged(OldRootElement, NewRootElement);
            }
        }

        public void ElementParameterChanged()
        {
            // The flag is set before subscribers run, so they already see the component as
            // changed.
            if (this.chProjComp != null)
                this.chProjComp.IsChanged = true;

            OnElementParameterChangedEvent();
        }

        private ThreadStart _ElementParameterChanged;

        public event ThreadStart ElementParameterChangedEvent
        {
            add
            {
                lock (this)
                {
                    _ElementParameterChanged += value;
                }
            }
            remove
            {
                lock (this)
                {
                    _ElementParameterChanged -= value;
                }
            }
        }

        protected void OnElementParameterChangedEvent()
        {
            if (_ElementParameterChanged != null)
            {
                _ElementParameterChanged();
            }
        }

        #endregion

    }
}
