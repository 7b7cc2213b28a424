/*
 * Presents the task tree of the node data through the data-structure wrapper interface and turns
 * edits on it into commands. Elements can only be placed under a task handler that is not a
 * synchronization task. They are accepted only when every leaf frame, or every leaf signal
 * instance, below the offered element passes the node consistency checker for that task and its
 * port. Inserts and removals go to the CommandWrapper of the business component, and removals only
 * happen while the handler's id path still resolves in the current tree. RootElement builds the
 * TaskRootHandler lazily and rebuilds it, raising the root-changed event, whenever the node data's
 * root element is a different object.
 */
using System;
using System.Collections.Generic;
using torneTec.FlexRayMM.DataManager.Interfaces;
using torneTec.FlexRayMM.DataManager.Interfaces.ECUNetwork;
using torneTec.FlexRayMM.ProjectManager.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.torneTecNodes;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;
using torneTec.FlexRayMM.DataManager.Interfaces.torneTecNodes;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    internal class TaskDataStructureWrapper : AbstractDataStructureWrapper
    {
        /// <summary>
        /// Built by RootElement on first access and replaced whenever the node data root element
        /// changes.
        /// </summary>
        private TaskRootHandler m_Root;
        private IDataManager m_DataManager;

        /// <summary>
        /// Supplies the CommandWrapper that carries out every insert and removal; it is read again
        /// at each call.
        /// </summary>
        private BusinessComponent business;


        public TaskDataStructureWrapper(BusinessComponent business , IDataManager DataManager, IChangableProjectComponent chPrjCmp) : base(chPrjCmp)
        {
            
            m_DataManager = DataManager;
            m_Root = null;
            this.business = business;
        }

     
        #region DataStructureEventHandler Members

        /// <summary>
        /// Copying and plain insertion are refused, so elements reach a task only through
        /// InsertUnderParent.
        /// </summary>
        public override bool CanCopied(IElementHandler Element)
        {
            return false;
        }

        public override bool CanInserted(IElementHandler Element)
        {
            return false;
        }

        /// <summary>
        /// Either check passing is enough, but each check is all-or-nothing over the element's
        /// subtree. Example: a container holding leaf frames A and B can go under task T only if
        /// both A and B are compatible with T, or if every signal instance below it is.
        /// </summary>
        public override bool CanInsertUnderParent(IElementHandler Parent, IElementHandler Element)
        {
            return ((Parent is TaskHandler) && (!(Parent is SynchronizationTaskHandler))) &&  (CanAllFramesInsertToTask(Parent, Element) || CanAllSignalInstancesInsertToTask(Parent, Element));

        }

        /// <summary>
        /// Returns true only if the element is a leaf HIL frame accepted by the consistency
        /// checker, or contains only such frames. A HIL frame with children is rejected here
        /// outright, which leaves such frames to the signal-instance check. A non-frame handler
        /// with no children yields false because elementFound stays false, and the first failing
        /// descendant ends the walk.
        /// </summary>
        private Boolean CanAllFramesInsertToTask(IElementHandler Parent, IElementHandler Element)
        {
            if (Element is HILFrameHandler)
            {
                // The checker gets the frame element id, the task element id and the id of the
                // frame's HIL port.
                return ((Element as HILFrameHandler).Children.Count == 0) && m_DataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker().IsFrameWithTaskCompatible(Element.Element.Id, Parent.Element.Id, (Element as HILFrameHandler).HilPort.Id);
            }
            else
            {
                bool elementFound = false;
                foreach (IElementHandler childEH in Element.Children)
                {
                    if (!CanAllFramesInsertToTask(Parent, childEH))
                    {
                        return false;
                    }
                    else
                    {
                        elementFound = true;
                    }

                }
                return elementFound;
            }
        }

        /// <summary>
        /// Applies the same all-descendants rule to signal instances. Each one must be compatible
        /// with the task and its port, and its frame must not already be sent by another task.
        /// Children of a frame handler are reached by the else branch, so a frame counts as its
        /// signal instances, and an element without children gives false.
        /// </summary>
        private bool CanAllSignalInstancesInsertToTask(IElementHandler Parent, IElementHandler Element)
        {

            if (Element is HILSignalInstanceHandler)
            {
                HILSignalInstanceHandler hilSignalInstanceHandler = Element as HILSignalInstanceHandler;

                // Checked first, so a signal of a frame already sent by another task is refused
                // without asking the consistency checker.
                if (IsFrameSendedAndConnectedWithAnOtherTask(hilSignalInstanceHandler.Frame as HILFrameHandler, Parent as TaskHandler))
                {
                    return false;
                }
                return m_DataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker().IsSignalWithTaskCompatible(Element.Element.Id, Parent.Element.Id, hilSignalInstanceHandler.HilPort.Id);
            }
            else
            {
                bool elementFound = false;    
                foreach (IElementHandler childEH in Element.Children)
                {
                    if (!CanAllSignalInstancesInsertToTask(Parent, childEH))
                    {
                        return false;
                    }
                    else
                    {
                        elementFound = true;
                    }
                }
                return elementFound;
            }
        }

        /// <summary>
        /// True only for frames on a communication-element port whose element already hangs below a
        /// task other than the target one. Frames on other ports and frames under no task return
        /// false, and the task comparison is by IElement reference.
        /// </summary>
        private Boolean IsFrameSendedAndConnectedWithAnOtherTask(HILFrameHandler hilFrameHandler, TaskHandler taskHandler)
        {
            if (hilFrameHandler.HilPort.Type == EElementType.HilCommunicationElement)
            {
                IElement taskElement = GetTaskConnectedWithSendingFrame(hilFrameHandler);

                if (taskElement != null && (taskElement != taskHandler.Element))
                {
                    return true;                  
                }
            }
            return false;
        }

        /// <summary>
        /// Walks the frame element's communication-element parents and returns the first HilTask
        /// parent of the first one that has any. Returns null when there is no such parent or none
        /// of them sits under a task.
        /// </summary>
        private IElement GetTaskConnectedWithSendingFrame(HILFrameHandler frameHandler)
        {
            IList<IElement> list = frameHandler.Element.GetParents(EElementType.HilCommunicationElement);
            if (list != null)
            {
                foreach (IElement iElement in list)
                {
                    IList<IElement> frameTaskList = iElement.GetParents(EElementType.HilTask);
                    if (frameTaskList != null && frameTaskList.Count > 0)
                    {
                        return frameTaskList[0];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only task handlers whose element is a synchronization client are protected; every other
        /// handler, task or not, may be removed.
        /// </summary>
        public override bool CanRemoved(IElementHandler Element)
        {
            if (Element is TaskHandler)
            {
                if (Element.Element.Type == EElementType.HilSynchroClient)
                {
                    return false;
                }

                return true;
            }
            else
            {
                return true;
            }
        }

        public override void Insert(IEnumerable<IElementHandler> elementHandlers)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Tells whether the handler still maps to an element in the current tree. The handler must
        /// lie below a TaskRootHandler, because the walk up through Parent stops only there. Only
        /// task, frame, subframe and signal-instance handlers contribute ids, so other handlers
        /// between them are skipped.
        /// </summary>
        internal Boolean IsElementPathExist(IElementHandler TaskElement)
        {

            List<String> ElementPathIds = new List<String>();
            for (IElementHandler EH = TaskElement; !(EH is TaskRootHandler); EH = EH.Parent)
            {
                if (EH is TaskHandler || EH is HILFrameHandler || EH is HILSubFrameHandler || EH is HILSignalInstanceHandler)
                {
                    // Inserting at index 0 while walking upward orders the list from the outermost
                    // task down to the handler itself, e.g. [task, frame, signal].
                    ElementPathIds.Insert(0, EH.GetHandlerId());
                }
            }

            if (GetElementToPath(ElementPathIds) == null)
            {
                return false;
            }

            return true;

        }




        /// <summary>
        /// Parents other than task handlers are ignored. Handlers that are not IHILElementHandler
        /// are dropped silently, and the rest go to the command wrapper in a single call so the
        /// batch is assigned together.
        /// </summary>
        public override void InsertUnderParent(IElementHandler Parent, IEnumerable<IElementHandler> elementHandlers)
        {
            CommandWrapper commandWrapper = business.CommandWrapper;

            if (Parent is TaskHandler)
            {
                List<IHILElementHandler> hilElementHandlers = new List<IHILElementHandler>();

                IHILElementHandler hilElementHandler;

                foreach (IElementHandler elementHandler in elementHandlers)
                {
                    hilElementHandler = elementHandler as IHILElementHandler;

                    if (hilElementHandler != null)
                    {
                        hilElementHandlers.Add(hilElementHandler);
                    }
                }

                commandWrapper.AssignElementHandlersToTask(hilElementHandlers, Parent as TaskHandler);

            }
        }

        public override bool MustInsertUnderParent
        {
            get { return true; }
        }

        /// <summary>
        /// Skips handlers whose id path no longer resolves in the current tree. Task handlers are
        /// removed as a whole task, and any other handler is removed from its task as a HIL element
        /// handler.
        /// </summary>
        private void Remove(IElementHandler Element)
        {
            if (IsElementPathExist(Element))
            {
                CommandWrapper commandWrapper = business.CommandWrapper;

                if (Element is TaskHandler)
                {
                    commandWrapper.RemoveTask(Element as TaskHandler);

                }
                else
                {
                    commandWrapper.RemoveElementHandlerFromTask(Element as IHILElementHandler);
                }
                IsElementPathExist(Element);
            }
        }

        /// <summary>
        /// Removes one handler at a time, so each handler's path is checked against the tree as
        /// left by the removals before it.
        /// </summary>
        public override void Remove(IEnumerable<IElementHandler> Elements)
        {
            foreach (IElementHandler elementHandler in Elements)
            {
                Remove(elementHandler);
            }
        }

        #endregion

        #region DataStructureDataStructureEventHandler Members
        public override IElementHandler RootElement
        {
            get
            {
                // The previous root is kept so the event can report old and new. The cached
                // handler is reused only while it wraps the very same node-data root element
                // object, and a first access or any other root builds a new one.
                IElementHandler Root = m_Root;

                //check for new Elements
                if ((m_Root != null) && (m_Root.Element == m_DataManager.GetdSPACENodeData().GetRootElement()))
                {
                    return m_Root;
                }

                m_Root = new TaskRootHandler(m_DataManager.GetdSPACENodeData().GetRootElement(), m_DataManager.GetECUNetworkData(), m_DataManager.GetdSPACENodeData(), m_DataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker(), m_DataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter(), this, "");

                // Raised only when a new handler was built; on the first access the old root
                // passed along is null.
                OnRootElementChangedEvent(Root, m_Root);

                return m_Root;
            }
        }
        #endregion

       
    }
}
