/*
 * Presents the node data as a HIL tree for one configuration, simulation or measurement, fixed by
 * the IsSimulated flag at construction. ECU handlers can be inserted when the CheckerWrapper
 * allows them in that mode, and Insert assigns them through the parent business component's
 * CommandWrapper. Removal sends the HIL handlers back through the same wrapper. Copying is limited
 * to HIL frames, subframes and signal instances that hold something not yet in a task. RootElement
 * rebuilds the HILRootHandler, passing the mode and the controller memberships, whenever the node
 * data's root element changes.
 */
using System;
using System.Collections.Generic;
using torneTec.FlexRayMM.DataManager.Interfaces;
using torneTec.FlexRayMM.DataManager.Interfaces.ECUNetwork;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.torneTecNodes;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;
using torneTec.FlexRayMM.DataManager.Interfaces.torneTecNodes;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    internal class torneTecNodeDataStructureWrapper : AbstractDataStructureWrapper
    {

        protected IDataManager m_DataManager;

        protected HILRootHandler m_Root;
        protected Boolean m_IsSimulated; 
        protected BusinessComponent m_ParentBusinessComponent;

        private IDictionary<string,ControllerMembershipContainer> ecuCCMemberships;

        CheckerWrapper checker;

        /// <summary>
        /// ParentBusinessComponent is dereferenced for the base constructor before the body runs,
        /// so it must not be null.
        /// </summary>
        public torneTecNodeDataStructureWrapper(IDataManager DataManager, Boolean IsSimulated, BusinessComponent ParentBusinessComponent, IDictionary<string, ControllerMembershipContainer> ecuCCMemberships)
            : base (ParentBusinessComponent.ConfigurationComponent)
            
        {
            m_DataManager = DataManager;
            m_Root = null;
            m_IsSimulated = IsSimulated;
            m_ParentBusinessComponent = ParentBusinessComponent;
            this.ecuCCMemberships = ecuCCMemberships;
            checker = new CheckerWrapper(m_DataManager);
        }

       
        /// <summary>
        /// Every handler on the way up contributes its id, ordered from the outermost one below the
        /// HILRootHandler down to the element itself. The element must lie under a HILRootHandler,
        /// and the result is false when the path does not resolve.
        /// </summary>
        protected bool IsPathToHILElementHandlerExist(IElementHandler Element)
        {

            List<String> ElementPathIds = new List<String>();
            for (IElementHandler EH = Element; !(EH is HILRootHandler); EH = EH.Parent)
            {
                ElementPathIds.Insert(0, EH.GetHandlerId());
            }
            if (GetElementToPath(ElementPathIds) == null)
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Builds the id path of an ECU-side handler from its ECU, frame, subframe and
        /// signal-instance ancestors up to the RootHandler, skipping other handlers. It then
        /// resolves that path in this wrapper's tree and returns null when nothing matches.
        /// Example: signal S in frame F of ECU E gives the ids of [E, F, S].
        /// </summary>
        protected IElementHandler GetHILElementToECUElement(IElementHandler SigInst)
        {
            List<String> ElementPathIds = new List<String>();
            for (IElementHandler iElementHandler = SigInst; !(iElementHandler is RootHandler); iElementHandler = iElementHandler.Parent)
            {
                if (iElementHandler is ECUHandler || iElementHandler is FrameHandler || iElementHandler is SubFrameHandler||iElementHandler is SignalInstanceHandler)
                {
                    ElementPathIds.Insert(0, iElementHandler.GetHandlerId());
                }
            }

            return GetElementToPath(ElementPathIds);
        }

        #region DataStructureEventHandler Members

        /// <summary>
        /// Only frame, subframe and signal-instance handlers qualify, and only when they hold
        /// content not yet in a task.
        /// </summary>
        public override bool CanCopied(IElementHandler Element)
        {
            return ((Element is HILFrameHandler) || (Element is HILSubFrameHandler) || (Element is HILSignalInstanceHandler)) && CanOneElementBeCopied(Element);
        }

        /// <summary>
        /// Frames and signal instances are judged by their own task membership, even a frame with
        /// children. Subframes and other handlers pass if any child passes and fail when they have
        /// no children.
        /// </summary>
        bool CanOneElementBeCopied(IElementHandler Element)
        {
           

            if (Element is HILFrameHandler)
            {
                return !(Element as HILFrameHandler).IsInTask();
            }
            else if (Element is HILSignalInstanceHandler)
            {
                return !(Element as HILSignalInstanceHandler).IsInTask();
            }
            else
            {
                foreach (IElementHandler childEH in Element.Children)
                {
                    if (CanOneElementBeCopied(childEH))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override bool CanInsertUnderParent(IElementHandler Parent, IElementHandler Element)
        {
            return false;
        }

        public override bool CanInserted(IElementHandler Element)
        {
            // A simulated wrapper checks simulation; otherwise it uses Measurement, which the
            // checker treats as monitoring.
            ConfigurationMode mode = m_IsSimulated ? ConfigurationMode.Simulation : ConfigurationMode.Measurement;  

            return checker.CanElementHandlerAssignedToConfiguration(Element , mode);
        }    

        public override bool CanRemoved(IElementHandler Element)
        {
            return true;
        }

        /// <summary>
        /// Uses the same mode mapping as CanInserted and assigns the whole batch in one command.
        /// </summary>
        public override void Insert(IEnumerable<IElementHandler> elementHandlers)
        {
            ConfigurationMode mode = m_IsSimulated ? ConfigurationMode.Simulation : ConfigurationMode.Measurement;

            m_ParentBusinessComponent.CommandWrapper.AssignElementHandlersToConfiguration(elementHandlers, mode);
        }

        private IElement GetFirstElement(IList<IElement> Elements)
        {
            if ((Elements != null) && (Elements.Count > 0))
            {
                return Elements[0];
            }
            return null;
        }

        private void ChangeElementToFrameOrSubFrameIfNecessary(ref IElementHandler Element)
        {
            if (Element is ISignalInstanceHandler)
            {
                IFrameHandler frame = (Element as ISignalInstanceHandler).Frame;
                if ((m_IsSimulated && (!frame.IsIncoming())) || (frame.IsNM()))
                {
                    Element = Element.Parent;
                }
            }
        }

        private void ChangeElementToFrameIfNecessary(ref IElementHandler Element)
        {
            if (Element is IFrameChildHandler)
            {
                IFrameHandler frame = (Element as IFrameChildHandler).Frame;
                if ((m_IsSimulated && (!frame.IsIncoming())) || frame.IsNM())
                {
                    Element = (Element as IFrameChildHandler).Frame;
                }
            }
        }

        /// <summary>
        /// Handlers that are not IHILElementHandler are dropped silently. The rest are removed in a
        /// single command, which is issued even if the list ends up empty.
        /// </summary>
        public override void Remove(IEnumerable<IElementHandler> Elements)
        {
            List<IHILElementHandler> elementHandlersToRemove = new List<IHILElementHandler>();

            IHILElementHandler elementHandlerToRemove;

            foreach (IElementHandler elementHandler in Elements)
            {            
                elementHandlerToRemove = elementHandler as IHILElementHandler;

                if (elementHandlerToRemove != null)
                {
                    elementHandlersToRemove.Add(elementHandlerToRemove);
                }
            }

            m_ParentBusinessComponent.CommandWrapper.RemoveElementHandlersFromConfiguration(elementHandlersToRemove);
        }

        #endregion

        #region TreeBaseDataStructureEventHandler Members

        public override void InsertUnderParent(IElementHandler Parent, IEnumerable<IElementHandler> elementHandlers)
        {



        }

        /// <summary>
        /// Insertion goes through Insert; InsertUnderParent does nothing and CanInsertUnderParent
        /// is false.
        /// </summary>
        public override bool MustInsertUnderParent
        {
            get { return false; }
        }

        #endregion

        #region DataStructureDataStructureEventHandler Members
        public override IElementHandler RootElement
        {
            get
            {
                // The previous root is kept for the event, which gets null on the first access.
                // The cached handler is reused only while it wraps the same node-data root element
                // object.
                IElementHandler Root = m_Root;

                //check for new Elements
                if ((m_Root != null) && (m_Root.Element == m_DataManager.GetdSPACENodeData().GetRootElement()))
                {
                    return m_Root;
                }

                m_Root = new HILRootHandler(m_DataManager.GetdSPACENodeData().GetRootElement(), m_IsSimulated, m_DataManager.GetdSPACENodeData(), this, "",ecuCCMemberships);

                OnRootElementChangedEvent(Root, m_Root);

                return m_Root;
            }
        }
        #endregion       
    }
}
