/*
 * Keeps four tree roots (FIBEX, simulation, monitoring and task) in step with the bus
 * configuration, and turns actions on tree nodes into calls on the FlexRay configuration manager.
 * Public methods first resolve each selected node to the frame, subframe or signal instances it
 * stands for. Each of those is then checked by the node consistency checker and assigned or
 * removed through the node configuration supporter. Afterwards the affected roots are
 * resynchronized from the data. Subscribed project events trigger the same resynchronization.
 * Nodes added or removed under the simulation, monitoring or task roots mark the configuration
 * manager as changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Root;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Controller;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Task;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ECU;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.SubFrame;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Signal;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Channel;

using torneTec.FlexRayMM.ProjectManager.Interfaces;
using TorneTec.Hbc.Data.Helpers.Helpers;
namespace torneTec.FlexRayMM.GUI.InternalDesign.Tools
{
    /// <summary>
    /// Keeps only the root handlers and the manager reference as state. Everything else is read
    /// from the shared project data through GlobalAccessor and HandlerAccess, so results depend on
    /// that data at call time.
    /// </summary>
    class DataManagerTreeNodeTransformer
    {
        /// <summary>
        /// Shape shared by the consistency checks: node id, element id (frame or signal instance)
        /// and port id, answering whether the action is allowed. Binding a different checker method
        /// lets one walk serve both simulation and monitoring.
        /// </summary>
        private delegate bool CheckFunction(string nodeId, string elementId, string portId);
        /// <summary>
        /// Matching shape for the assign and remove calls on the configuration supporter. The
        /// caller binds it to the simulation, monitoring or removal method it needs.
        /// </summary>
        private delegate void DoMedthod(string nodeId, string elementId, string portId);

        /// <summary>
        /// Raised only at the end of SynchronizeBranchesOfAllRootElements, after all four roots are
        /// refreshed, so handlers see the updated trees.
        /// </summary>
        public event EventHandler OnSynchronizationFinished;

        /// <summary>
        /// Taken from the project components in the constructor. Checkers, supporters, the wizard
        /// and the membership handler are fetched from it when needed instead of being stored in
        /// fields.
        /// </summary>
        private IFlexRayConfigurationManager m_FlexRayConfigManager;
        /// <summary>
        /// Delegate into the message manager, wrapped by SendMessage below.
        /// </summary>
        private torneTec.FlexRayMM.MessageManager.Interfaces.SendMessage sendMessage;

        public DataManagerTreeNodeTransformer(IHardwareConfigurationHelper hardwareHelper, ProjectComponentsContainer projectComponentsContainer,
                                                IProjectManagerController projectManager)
        {
            this.m_FlexRayConfigManager = projectComponentsContainer.FlexRayConfigurationManager;
            this.sendMessage = projectComponentsContainer.SendMessage;

            // The FIBEX root is given the consistency checker when it is built. The two HIL roots
            // differ only in the configuration mode passed in.
            this.FIBEXRootElement = new RootHandler(m_FlexRayConfigManager.GetdSPACENodeConsistencyChecker());
            this.SimulationRootElement = new HILRootHandler(EConfigurationMode.Simulation);
            this.MonitoringRootElement = new HILRootHandler(EConfigurationMode.Monitoring);
            this.TaskRootElement = new TaskRootHandler();
            // Only the simulation, monitoring and task roots get child-added and child-removed
            // handlers, so changes in the FIBEX tree never set the changed flag through this path.
            this.RegisterChildrenChangedEvents(this.SimulationRootElement);
            this.RegisterChildrenChangedEvents(this.MonitoringRootElement);
            this.RegisterChildrenChangedEvents(this.TaskRootElement);
            // A hardware change refreshes both HIL branches, but only the children of the task
            // root. A FIBEX import refreshes only the FIBEX tree. Configuration updates, and
            // project data being set or cleared, refresh all four roots and raise
            // OnSynchronizationFinished.
            hardwareHelper.HardwareConfigurationChangedEvent += this.HardwareHelper_HardwareConfigurationChangedEvent;
            projectComponentsContainer.FIBEXComponent.KMatrixFileImportedChangedEvent += this.fibexProjectComponent_FibexImportedChangedEvent;
            projectComponentsContainer.BusConfigurationManager.FlexRayConfigurationUpdateManager.FlexRayConfigurationUpdated += this.configProjectComponent_DataSetOrClearedEvent;
            projectManager.DataSetOrClearedEvent += this.configProjectComponent_DataSetOrClearedEvent;
        }

        void HardwareHelper_HardwareConfigurationChangedEvent(object sender, EventArgs e)
        {
            this.SimulationRootElement.SynchronizeBranch();
            this.MonitoringRootElement.SynchronizeBranch();
            this.TaskRootElement.SynchronizeChildren();
        }

        /// <summary>
        /// Built once in the constructor with private setters, so callers can read the roots but
        /// not replace them, and the event subscriptions stay attached to these instances.
        /// </summary>
        internal HILRootHandler SimulationRootElement { get; private set; }
        internal RootHandler FIBEXRootElement { get; private set; }
        internal HILRootHandler MonitoringRootElement { get; private set; }
        internal TaskRootHandler TaskRootElement { get; private set; }


        /// <summary>
        /// The cast to IChangableProjectComponent throws InvalidCastException if the manager from
        /// the project components does not implement that interface. ChildAdded and ChildRemoved
        /// rely on the same cast.
        /// </summary>
        public void OnParameterChanged()
        {
            ((IChangableProjectComponent)this.m_FlexRayConfigManager).IsChanged = true;
        }

        /// <summary>
        /// Shared by two different event sources; sender and arguments are ignored and a full
        /// refresh of all roots follows.
        /// </summary>
        private void configProjectComponent_DataSetOrClearedEvent(object sender, EventArgs e)
        {
            this.SynchronizeBranchesOfAllRootElements();
        }

        // initializes the Fibex tree
        private void fibexProjectComponent_FibexImportedChangedEvent(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.FIBEXRootElement.SynchronizeBranch();
        }

        /// <summary>
        /// Subscribes only the given node itself; unlike ChildAdded, it does not walk the node's
        /// current children.
        /// </summary>
        private void RegisterChildrenChangedEvents(IFilterTreeNode elementHandler)
        {
            elementHandler.ChildElementAddedEvent += new EventHandler<FilterTreeNodeChildEventArgs>(this.IElementHandler_ChildAdded);
            elementHandler.ChildElementRemovedEvent += new EventHandler<FilterTreeNodeChildEventArgs>(this.IElementHandler_ChildRemoved);
        }

        /// <summary>
        /// Runs for ChildElementAddedEvent on any subscribed node and hands the new child on, so
        /// that it and its subtree get handlers too.
        /// </summary>
        void IElementHandler_ChildAdded(object sender, FilterTreeNodeChildEventArgs e)
        {
            this.ChildAdded(e.Child);
        }

        /// <summary>
        /// Sets the changed flag, subscribes the child, then recurses, so nodes deep inside an
        /// inserted subtree also report later changes. Example: adding a frame with two signal
        /// instances subscribes three nodes and sets the flag three times.
        /// </summary>
        private void ChildAdded(IFilterTreeNode child)
        {
            ((IChangableProjectComponent)this.m_FlexRayConfigManager).IsChanged = true;
            child.ChildElementAddedEvent += this.IElementHandler_ChildAdded;
            child.ChildElementRemovedEvent += this.IElementHandler_ChildRemoved;

            foreach (IFilterTreeNode c in child.Children)
            {
                this.ChildAdded(c);
            }
        }

        /// <summary>
        /// Mirror of ChildAdded, but it recurses into the children before detaching this node. That
        /// way the whole removed subtree stops reporting to this transformer.
        /// </summary>
        private void ChildRemoved(IFilterTreeNode Child)
        {
            ((IChangableProjectComponent)this.m_FlexRayConfigManager).IsChanged = true;
            foreach (IFilterTreeNode child in Child.Children)
            {
                this.ChildRemoved(child);
            }
            Child.ChildElementAddedEvent -= this.IElementHandler_ChildAdded;
            Child.ChildElementRemovedEvent -= this.IElementHandler_ChildRemoved;
        }

        /// <summary>
        /// Runs for ChildElementRemovedEvent and detaches the removed child and its subtree from
        /// these handlers.
        /// </summary>
        void IElementHandler_ChildRemoved(object sender, FilterTreeNodeChildEventArgs e)
        {
            this.ChildRemoved(e.Child);
        }

        /// <summary>
        /// Forwards to the message delegate with this instance as the sender; the params array is
        /// passed on as given.
        /// </summary>
        private void SendMessage(torneTec.FlexRayMM.MessageManager.Interfaces.MessageIDList messageId, torneTec.FlexRayMM.MessageManager.Interfaces.MessagePriority priority, params object[] parameters)
        {
            this.sendMessage(messageId, priority, this, parameters);
        }

        #region "Data to configuration"
        /// <summary>
        /// Assigns the selected nodes to simulation or monitoring. The mode picks one pair of
        /// checks and one pair of assign methods up front. Each node is then lifted to its parent
        /// frame where needed and walked for frames and signal instances. After the whole batch,
        /// the FIBEX, simulation and monitoring roots are refreshed and channel memberships are
        /// reconfigured; the task root is not refreshed here.
        /// </summary>
        public void AssignElementHandlersToConfiguration(IEnumerable<IFilterTreeNode> elementHandlers, EConfigurationMode mode)
        {
            IdSPACENodeConfigurationSupporter torneTecNodeConfigurationSupporter = this.m_FlexRayConfigManager.GetdSPACENodeConfigurationSupporter();
            IdSPACENodeConsistencyChecker torneTecNodeConsistencyChecker = this.m_FlexRayConfigManager.GetdSPACENodeConsistencyChecker();

            CheckFunction FrameCheck;
            CheckFunction SignalCheck;
            DoMedthod FrameMethod;
            DoMedthod SignalMethod;

            // Any mode other than Simulation takes the monitoring methods.
            if (mode == EConfigurationMode.Simulation)
            {
                FrameCheck = torneTecNodeConsistencyChecker.CanFrameBeSimulated;
                SignalCheck = torneTecNodeConsistencyChecker.CanSignalBeSimulated;

                FrameMethod = torneTecNodeConfigurationSupporter.AssignFrameToSimulation;
                SignalMethod = torneTecNodeConfigurationSupporter.AssignSignalToSimulation;
            }
            else
            {
                FrameCheck = torneTecNodeConsistencyChecker.CanFrameBeMonitored;
                SignalCheck = torneTecNodeConsistencyChecker.CanSignalBeMonitored;

                FrameMethod = torneTecNodeConfigurationSupporter.AssignFrameToMonitoring;
                SignalMethod = torneTecNodeConfigurationSupporter.AssignSignalToMonitoring;
            }

            foreach (IFilterTreeNode element in elementHandlers)
            {
                // A foreach variable is read-only and cannot be passed by ref, so a local copy is
                // needed for the lifting helpers to replace.
                IFilterTreeNode elementHandler = element;

                // Simulation lifts a subframe to its frame when that frame is sending or NM.
                // Monitoring lifts only under NM frames, so a subframe of any non-NM frame is
                // monitored on its own.
                if (mode == EConfigurationMode.Simulation)
                {
                    SetToFrameIfUnderSendingOrNM(ref elementHandler);
                }
                else
                {
                    SetToFrameIfUnderNM(ref elementHandler);
                }

                this.AssignElementHandlerToConfiguration(elementHandler, FrameCheck, SignalCheck, FrameMethod, SignalMethod);
            }

            // Refreshing once after the loop, rather than per node, lets the trees show all
            // assignments of the batch together.
            this.FIBEXRootElement.SynchronizeBranch();
            this.SimulationRootElement.SynchronizeBranch();
            this.MonitoringRootElement.SynchronizeBranch();
            // Runs after the trees are refreshed and updates every ECU membership listed in the
            // project settings.
            this.ReconfigureChannelMemberships();
        }

        /// <summary>
        /// Only subframe handlers can be replaced; any other node, including a signal instance
        /// under an NM frame, stays as it is.
        /// </summary>
        private static void SetToFrameIfUnderNM(ref IFilterTreeNode elementHandler)
        {
            ISubFrameHandler subframe = elementHandler as ISubFrameHandler;
            if (subframe != null && subframe.ParentFrameHandler.IsNM())
            {
                elementHandler = subframe.ParentFrameHandler;
            }
        }

        /// <summary>
        /// Lifts a subframe when its frame is not incoming or is NM. Example: a subframe of an
        /// outgoing frame becomes that frame, while a subframe of an incoming non-NM frame stays
        /// selected.
        /// </summary>
        private static void SetToFrameIfUnderSendingOrNM(ref IFilterTreeNode elementHandler)
        {
            ISubFrameHandler subframe = elementHandler as ISubFrameHandler;
            if (subframe != null)
            {
                if (!subframe.ParentFrameHandler.IsIncoming() || subframe.ParentFrameHandler.IsNM())
                {
                    elementHandler = subframe.ParentFrameHandler;
                }
            }
        }

        /// <summary>
        /// Does nothing without a node id. Frame handlers below the node are assigned as whole
        /// frames only when they have no children. Frames with children are covered through their
        /// signal instances, each paired with the ECU port of its parent frame. A check that
        /// returns false silently skips that element.
        /// </summary>
        private void AssignElementHandlerToConfiguration(IFilterTreeNode elementHandler, CheckFunction CanFrameAssigned, CheckFunction CanSignalAssigned,
                                                         DoMedthod AssignFrame, DoMedthod AssignSignale)
        {
            string id = Helper.GetdSPACENodeId();
            if (id != null)
            {
                foreach (FrameHandler frameHandler in HandlerAccess.GetChildHandlers<FrameHandler>(elementHandler))
                {
                    if (frameHandler.Children.Count == 0)
                    {
                        // Element and port ids are read through the K-matrix accessor here. The
                        // task and removal paths read HIL objects through the bus-config accessor
                        // instead.
                        string FrameId = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(frameHandler.Frame);
                        string PortId = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(frameHandler.ECUPort);
                        if (CanFrameAssigned(id, FrameId, PortId))
                        {
                            AssignFrame(id, FrameId, PortId);
                        }
                    }
                }

                foreach (SignalInstanceHandler signalInstanceHandler in HandlerAccess.GetChildHandlers<SignalInstanceHandler>(elementHandler))
                {
                    string SignalInstanceId = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(signalInstanceHandler.SignalInstance);
                    // The port is the ECU port of the signal's parent frame, so all signal
                    // instances of one frame share the same port id.
                    string PortId = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(signalInstanceHandler.ParentFrameHandler.ECUPort);
                    if (CanSignalAssigned(id, SignalInstanceId, PortId))
                    {
                        AssignSignale(id, SignalInstanceId, PortId);
                    }
                }

            }
        }
        #endregion "Data to configuration"

        #region "Data to Task"
        /// <summary>
        /// Adds selected HIL nodes to a task. Each node is expanded to communication elements and
        /// resolved to its frame handler, then one of three cases applies. A frame with no children
        /// is assigned as a frame. A sending simulated frame, or an NM frame, assigns all of its
        /// signals. Otherwise only the signal instances under the selected node are assigned.
        /// Afterwards the simulation, monitoring and task roots are refreshed.
        /// </summary>
        public void AssignElementHandlersToTask(IEnumerable<IHILElementHandler> hilElementHandlers, TaskHandler taskHandler)
        {
            foreach (IHILElementHandler hilElementHandler in GetCommunicationElements(hilElementHandlers))
            {
                // A frame handler is used directly; a signal instance or a subframe yields its
                // parent frame handler.
                HILFrameHandler frameHandler = hilElementHandler as HILFrameHandler;

                if (frameHandler == null)
                {
                    if (hilElementHandler is ISignalInstanceHandler)
                    {
                        frameHandler = (hilElementHandler as ISignalInstanceHandler).ParentFrameHandler as HILFrameHandler;
                    }
                    else if (hilElementHandler is HILSubFrameHandler)
                    {
                        frameHandler = (hilElementHandler as HILSubFrameHandler).ParentFrameHandler as HILFrameHandler;
                    }
                }

                if (frameHandler.Children.Count == 0)
                {
                    this.AssignEmptyFrameToTask(frameHandler, taskHandler);
                }
                else if (!frameHandler.IsIncoming() && frameHandler.IsSimulated || frameHandler.IsNM())
                {
                    this.AssignAllFrameSignalsToTask(frameHandler, taskHandler);
                }
                else
                {
                    // Passes the originally selected node rather than the frame, so a selected
                    // subframe or signal instance assigns only the signals under itself.
                    this.AssignAllCompatibleChildSignalInstancesToTask(taskHandler, hilElementHandler);
                }
            }

            this.SimulationRootElement.SynchronizeBranch();
            this.MonitoringRootElement.SynchronizeBranch();
            this.TaskRootElement.SynchronizeBranch();
        }

        /// <summary>
        /// Lazy iterator, so nothing runs until the caller enumerates. HIL frame, subframe and
        /// signal instance handlers pass through unchanged. Any other node, such as a channel, is
        /// replaced by all HIL frame handlers below it.
        /// </summary>
        private static IEnumerable<IHILElementHandler> GetCommunicationElements(IEnumerable<IHILElementHandler> hilElementHandlers)
        {
            foreach (IHILElementHandler hilElementHandler in hilElementHandlers)
            {
                if (hilElementHandler is HILSignalInstanceHandler || hilElementHandler is HILSubFrameHandler || hilElementHandler is HILFrameHandler)
                {
                    yield return hilElementHandler;
                }
                else
                {
                    foreach (HILFrameHandler frame in HandlerAccess.GetChildHandlers<HILFrameHandler>(hilElementHandler))
                    {
                        yield return frame;
                    }
                }
            }
        }

        /// <summary>
        /// Skips signals that are already in a task and signals the checker rejects for this task.
        /// The task id is read through the K-matrix accessor, while signal and port ids use the
        /// bus-config accessor.
        /// </summary>
        private void AssignAllCompatibleChildSignalInstancesToTask(TaskHandler taskHandler, IHILElementHandler hilElementHandler)
        {
            foreach (HILSignalInstanceHandler childCommunicationElement in HandlerAccess.GetChildHandlers<HILSignalInstanceHandler>(hilElementHandler))
            {
                if (!childCommunicationElement.IsInTask() && this.IsSignalWithTaskCompatible(taskHandler, childCommunicationElement))
                {
                    this.m_FlexRayConfigManager.GetdSPACENodeConfigurationSupporter().AssignSignalToTask(GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(taskHandler.Task),
                                                                                                            GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(childCommunicationElement.HilSignalInstance),
                                                                                                            GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(childCommunicationElement.HilPort));
                }
            }
        }

        /// <summary>
        /// Walks the frame's signal instances in list order and assigns each one that is not yet in
        /// a task and that the checker accepts for this task. At the first incompatible one, the
        /// inner loop below runs and the method returns, so later signals are never looked at.
        /// Example: with A, B and C, where B is incompatible, A is assigned, then A is removed
        /// again, and C is never considered.
        /// </summary>
        private void AssignAllFrameSignalsToTask(HILFrameHandler frameHandler, TaskHandler taskHandler)
        {
            IList<HILSignalInstanceHandler> signalInstanceHandlers = HandlerAccess.GetChildHandlers<HILSignalInstanceHandler>(frameHandler);
            foreach (HILSignalInstanceHandler signalInstanceHandler in signalInstanceHandlers)
            {
                if (!signalInstanceHandler.IsInTask())
                {
                    if (this.IsSignalWithTaskCompatible(taskHandler, signalInstanceHandler))
                    {
                        this.m_FlexRayConfigManager.GetdSPACENodeConfigurationSupporter().AssignSignalToTask(GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(taskHandler.Task),
                                                                                                                GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(signalInstanceHandler.HilSignalInstance),
                                                                                                                GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(signalInstanceHandler.HilPort));
                    }
                    else
                    {
                        // Removes every signal instance listed before the incompatible one,
                        // including those skipped because they were already in a task. The
                        // incompatible signal ends the loop and is not itself removed.
                        foreach (HILSignalInstanceHandler signalInstance in signalInstanceHandlers)
                        {
                            if (signalInstance == signalInstanceHandler) return;
                            this.m_FlexRayConfigManager.GetdSPACENodeConfigurationSupporter().RemoveSignalFromTask(GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(taskHandler.Task),
                                                                                                                   GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(signalInstance.HilSignalInstance),
                                                                                                                   GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(signalInstance.HilPort));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Nothing happens if the checker rejects the frame for this task or the frame is already
        /// in a task.
        /// </summary>
        private void AssignEmptyFrameToTask(HILFrameHandler frame, TaskHandler taskHandler)
        {
            if (this.IsFrameWithTaskCompatible(frame, taskHandler) && !frame.IsInTask())
            {
                this.m_FlexRayConfigManager.GetdSPACENodeConfigurationSupporter().AssignFrameToTask(GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(taskHandler.Task),
                                                                                                   GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(frame.HilFrame),
                                                                                                   GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(frame.HilPort));
            }
        }

        /// <summary>
        /// The checker takes the arguments in the order signal id, task id, port id;
        /// IsFrameWithTaskCompatible below uses the same order for frames.
        /// </summary>
        private bool IsSignalWithTaskCompatible(TaskHandler taskHandler, HILSignalInstanceHandler SigInst)
        {
            return this.m_FlexRayConfigManager.GetdSPACENodeConsistencyChecker().IsSignalWithTaskCompatible(GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(SigInst.HilSignalInstance),
                                                                                                            GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(taskHandler.Task),
                                                                                                            GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(SigInst.HilPort));
        }

        private bool IsFrameWithTaskCompatible(HILFrameHandler frame, TaskHandler taskHandler)
        {
            return this.m_FlexRayConfigManager.GetdSPACENodeConsistencyChecker().IsFrameWithTaskCompatible(GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(frame.HilFrame),
                                                                                                           GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(taskHandler.Task),
                                                                                                           GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(frame.HilPort));
        }
        #endregion "Data to Task"

        #region "remove methods"
        /// <summary>
        /// Removes the selected HIL nodes from simulation or monitoring. The mode is chosen per
        /// node from its IsSimulated flag, not passed in. Each node is lifted first, then its
        /// frames and signal instances are removed. All four roots are refreshed afterwards, then
        /// channel memberships are reconfigured.
        /// </summary>
        public void RemoveElementHandlersFromConfiguration(IEnumerable<IHILElementHandler> hilElementHandlers)
        {
            IdSPACENodeConfigurationSupporter torneTecNodeConfigurationSupporter = this.m_FlexRayConfigManager.GetdSPACENodeConfigurationSupporter();

            foreach (IHILElementHandler element in hilElementHandlers)
            {
                // Local copy, because the lifting helpers take it by ref.
                IHILElementHandler hilElementHandler = element;

                if (hilElementHandler.IsSimulated)
                {
                    // A simulated subframe under a sending frame is either kept as a subframe or
                    // lifted to the frame; the rule is in SetToFrameOrSubFrameIfUnderSendingOrNM.
                    SetToFrameOrSubFrameIfUnderSendingOrNM(ref hilElementHandler);
                    this.RemoveElementHandlerFromConfiguration(hilElementHandler, torneTecNodeConfigurationSupporter.RemoveFrameFromSimulation, torneTecNodeConfigurationSupporter.RemoveSignalFromSimulation);
                }
                else
                {
                    // Only a monitored signal instance under an NM frame is lifted here, and only
                    // to its direct parent.
                    SetToFrameOrSubFrameIfUnderNM(ref hilElementHandler);
                    this.RemoveElementHandlerFromConfiguration(hilElementHandler, torneTecNodeConfigurationSupporter.RemoveFrameFromMonitoring, torneTecNodeConfigurationSupporter.RemoveSignalFromMonitoring);
                }
            }

            this.FIBEXRootElement.SynchronizeBranch();
            this.SimulationRootElement.SynchronizeBranch();
            this.MonitoringRootElement.SynchronizeBranch();
            this.TaskRootElement.SynchronizeBranch();
            this.ReconfigureChannelMemberships();
        }

        /// <summary>
        /// Returns false without a node id, and true once any frame or signal has been passed to a
        /// remove method. An element is skipped when its HIL object or HIL port no longer exists as
        /// a bus-config entity, so handlers whose data is already deleted cause no call.
        /// </summary>
        private bool RemoveElementHandlerFromConfiguration(IHILElementHandler hilElementHandler, DoMedthod RemoveFrame, DoMedthod RemoveSignal)
        {
            bool removed = false;
            string torneTecNodeId = Helper.GetdSPACENodeId();

            if (torneTecNodeId != null)
            {
                foreach (HILFrameHandler frameHandler in HandlerAccess.GetChildHandlers<HILFrameHandler>(hilElementHandler))
                {
                    if (frameHandler.Children.Count == 0)
                    {
                        string hilFrameId = GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(frameHandler.HilFrame);
                        if (GlobalAccessor.BDASHelper.BusCfgData.Entities.Element.ContainsEntity(hilFrameId)
                            && GlobalAccessor.BDASHelper.BusCfgData.Entities.Element.ContainsEntity(GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(frameHandler.HilPort)))
                        {
                            // Existence is checked on the HIL port, but the id passed on is that
                            // of the ECU port, read through the K-matrix accessor.
                            RemoveFrame(torneTecNodeId, hilFrameId, GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(frameHandler.ECUPort));
                            removed = true;
                        }
                    }
                }

                foreach (HILSignalInstanceHandler signalInstanceHandler in HandlerAccess.GetChildHandlers<HILSignalInstanceHandler>(hilElementHandler))
                {
                    string hilSignalInstanceId = GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(signalInstanceHandler.HilSignalInstance);
                    if (GlobalAccessor.BDASHelper.BusCfgData.Entities.Element.ContainsEntity(hilSignalInstanceId)
                        && GlobalAccessor.BDASHelper.BusCfgData.Entities.Element.ContainsEntity(GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(signalInstanceHandler.HilPort)))
                    {
                        // As with frames, existence is checked on the HIL port, but the port id
                        // passed on is the ECU port of the signal's parent frame, read through the
                        // K-matrix accessor.
                        RemoveSignal(torneTecNodeId, hilSignalInstanceId, GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(signalInstanceHandler.ParentFrameHandler.ECUPort));
                        removed = true;
                    }
                }
            }
            return removed;
        }

        /// <summary>
        /// Applies to subframes under a sending frame. A dynamic HIL subframe stays selected when
        /// its frame has more than one dynamic HIL subframe; otherwise the parent frame is used.
        /// Under an incoming frame only NM lifts, and other nodes are untouched. Example: with
        /// dynamic D1 and D2 under one outgoing frame, selecting D1 keeps D1; with only D1, the
        /// frame is used.
        /// </summary>
        private void SetToFrameOrSubFrameIfUnderSendingOrNM(ref IHILElementHandler Element)
        {
            ISubFrameHandler subframe = Element as ISubFrameHandler;
            if (subframe != null)
            {
                if (!subframe.ParentFrameHandler.IsIncoming())
                {
                    HILSubFrameHandler subFrameHandler = GetSubFrameHandlerIfPossible(Element);
                    if (subFrameHandler != null && !IsStaticSubframe(subFrameHandler) && HasMoreThanOneDynamicHilSubframe(subFrameHandler.ParentFrameHandler))
                    {
                        Element = subFrameHandler;
                        return;
                    }

                    Element = subframe.ParentFrameHandler as IHILElementHandler;
                    return;
                }
                if (subframe.ParentFrameHandler.IsNM())
                {
                    Element = subframe.ParentFrameHandler as IHILElementHandler;
                }

            }
        }

        /// <summary>
        /// Returns the element itself when it is a HIL subframe handler, otherwise its parent if
        /// that is one, else null.
        /// </summary>
        private static HILSubFrameHandler GetSubFrameHandlerIfPossible(IHILElementHandler element)
        {
            HILSubFrameHandler subFrameHandler = element as HILSubFrameHandler;
            if (subFrameHandler == null)
            {
                subFrameHandler = element.Parent as HILSubFrameHandler;
            }
            return subFrameHandler;
        }

        /// <summary>
        /// Reads the sub-PDU type parameter of the subframe; the callers count anything other than
        /// STATIC as dynamic.
        /// </summary>
        private static bool IsStaticSubframe(HILSubFrameHandler subFrameHandler)
        {
            ESubPDUType parameter = GlobalAccessor.ParameterAccess.GetParameter<ESubPDUType?, ESubPDUType>(subFrameHandler.SubFrame, GlobalAccessor.BDASHelper.KMatrixSubFrameIfc.Data.SubPDUType);
            return parameter == ESubPDUType.STATIC;
        }

        /// <summary>
        /// Counts non-static HIL subframes among the frame's direct children and returns as soon as
        /// it finds a second one. Example: children static, dynamic, dynamic return true at the
        /// third child; a single dynamic child returns false.
        /// </summary>
        private bool HasMoreThanOneDynamicHilSubframe(IFrameHandler frameHandler)
        {
            int nrOfDyamicHilSubframes = 0;
            foreach (IFilterTreeNode child in frameHandler.Children)
            {
                HILSubFrameHandler hilSubframeHandler = child as HILSubFrameHandler;
                if (hilSubframeHandler != null && !IsStaticSubframe(hilSubframeHandler))
                {
                    nrOfDyamicHilSubframes++;
                    if (nrOfDyamicHilSubframes > 1) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only signal instances move, and they move to their direct Parent, which may be a
        /// subframe rather than the frame.
        /// </summary>
        private void SetToFrameOrSubFrameIfUnderNM(ref IHILElementHandler Element)
        {
            ISignalInstanceHandler signalInstance = Element as ISignalInstanceHandler;
            if (signalInstance != null && signalInstance.ParentFrameHandler.IsNM())
            {
                Element = Element.Parent as IHILElementHandler;
            }
        }

        /// <summary>
        /// Checks the type in a fixed order: frame, then subframe, then channel; any other handler
        /// throws ArgumentException. For frames and subframes only the branch matching IsSimulated
        /// is refreshed. For channels, the out flags decide which branches to refresh. The task
        /// root is refreshed in all three cases.
        /// </summary>
        public void RemoveElementHandlerFromTask(IHILElementHandler hilElementHandler)
        {
            HILFrameHandler frameHandler = hilElementHandler as HILFrameHandler;
            if (frameHandler != null)
            {
                this.RemoveFrameHandlerFromTask(frameHandler);
                if (hilElementHandler.IsSimulated)
                {
                    this.SimulationRootElement.SynchronizeBranch();
                }
                else
                {
                    this.MonitoringRootElement.SynchronizeBranch();
                }
                this.TaskRootElement.SynchronizeBranch();
                return;
            }
            ISubFrameHandler frameChild = hilElementHandler as ISubFrameHandler;
            if (frameChild != null)
            {
                this.RemoveFrameChildHandlerFromTask(frameChild);
                if (hilElementHandler.IsSimulated)
                {
                    this.SimulationRootElement.SynchronizeBranch();
                }
                else
                {
                    this.MonitoringRootElement.SynchronizeBranch();
                }
                this.TaskRootElement.SynchronizeBranch();
                return;
            }
            HILChannelHandler channelHandler = hilElementHandler as HILChannelHandler;
            if (channelHandler != null)
            {
                bool simulationElementWasDeleted;
                bool monitoringElementWasDeleted;
                this.RemoveChannelHandlerFromTask(channelHandler, out simulationElementWasDeleted, out monitoringElementWasDeleted);
                if (simulationElementWasDeleted)
                {
                    this.SimulationRootElement.SynchronizeBranch();
                }
                if (monitoringElementWasDeleted)
                {
                    this.MonitoringRootElement.SynchronizeBranch();
                }
                this.TaskRootElement.SynchronizeBranch();
                return;
            }

            throw new ArgumentException("Unknown element type", "hilElementHandler");
        }

        /// <summary>
        /// A childless frame has its frame link removed from the task its HIL port is connected to,
        /// provided the frame still exists and is in a task. A frame with children instead has each
        /// existing in-task signal instance removed from its connected task. Then a reassignment
        /// step follows.
        /// </summary>
        private void RemoveFrameHandlerFromTask(HILFrameHandler frameHandler)
        {
            if (frameHandler.Children.Count == 0)
            {
                if (GlobalAccessor.BDASHelper.BusCfgData.Entities.Element.ContainsEntity(GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(frameHandler.HilFrame)) && frameHandler.IsInTask())
                {
                    // The task comes from the HIL port, so this may be the application task that
                    // owns the port's communication task.
                    TorneTec.Hbc.Data.IObjectBase connectedTask = GetConnectedTask(frameHandler.HilPort);
                    this.m_FlexRayConfigManager.GetdSPACENodeConfigurationSupporter().RemoveFrameFromTask(GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(connectedTask),
                                                                                                          GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(frameHandler.HilFrame),
                                                                                                          GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(frameHandler.HilPort));
                }
            }
            else
            {
                IList<HILSignalInstanceHandler> childHandlers = HandlerAccess.GetChildHandlers<HILSignalInstanceHandler>(frameHandler);
                foreach (HILSignalInstanceHandler signalInstanceHandler in childHandlers)
                {
                    if (GlobalAccessor.BDASHelper.BusCfgData.Entities.Element.ContainsEntity(GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(signalInstanceHandler.HilSignalInstance)) && signalInstanceHandler.IsInTask())
                    {
                        TorneTec.Hbc.Data.IObjectBase connectedTask = GetConnectedTask(signalInstanceHandler.HilPort);
                        this.m_FlexRayConfigManager.GetdSPACENodeConfigurationSupporter().RemoveSignalFromTask(GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(connectedTask),
                                                                                                               GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(signalInstanceHandler.HilSignalInstance),
                                                                                                               GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(signalInstanceHandler.HilPort));
                    }
                }

                // If the last signal instance still reports being in a task after the removal
                // pass, every compatible signal not in a task is assigned to that same task.
                // Indexing the last entry requires at least one HIL signal instance handler under
                // a frame that has children.
                if (childHandlers[childHandlers.Count - 1].IsInTask())
                {
                    TorneTec.Hbc.Data.IObjectBase connectedTask = GetConnectedTask(childHandlers[childHandlers.Count - 1].HilPort);
                    foreach (HILSignalInstanceHandler signalInstanceHandler in childHandlers)
                    {
                        string siHandlerId = GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(signalInstanceHandler.HilSignalInstance);
                        string connectedTaskId = GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(connectedTask);
                        string siHandlerPortId = GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(signalInstanceHandler.HilPort);
                        if (this.m_FlexRayConfigManager.GetdSPACENodeConsistencyChecker().IsSignalWithTaskCompatible(siHandlerId,
                                                                                                                     connectedTaskId,
                                                                                                                     siHandlerPortId)
                            && !signalInstanceHandler.IsInTask())
                        {
                            this.m_FlexRayConfigManager.GetdSPACENodeConfigurationSupporter().AssignSignalToTask(connectedTaskId,
                                                                                                                 siHandlerId,
                                                                                                                 siHandlerPortId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the port to the first communication task it belongs to, then to the first
        /// application task that owns that communication task. Returns the application task if
        /// there is one, otherwise the communication task. Returns null when the port belongs to no
        /// communication task.
        /// </summary>
        public static TorneTec.Hbc.Data.IObjectBase GetConnectedTask(TorneTec.Hbc.Data.IObjectBase hilPort)
        {
            IEnumerable<TorneTec.Hbc.Data.IObjectBase> communicationTasks = GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(hilPort);
            if (communicationTasks.Any())
            {
                TorneTec.Hbc.Data.IObjectBase communicationTask = communicationTasks.First();
                IEnumerable<TorneTec.Hbc.Data.IObjectBase> applicationTask = GlobalAccessor.BDASHelper.BusCfgCommunicationTaskIfc.Relations.IsChildOfBusCfgApplicationTask.Children(communicationTask);
                if (applicationTask.Any())
                {
                    return applicationTask.First();
                }
                return communicationTask;
            }
            return null;
        }

        /// <summary>
        /// Handlers that are not IHILElementHandler are ignored. The whole parent frame is removed
        /// from its task when that frame is NM, when the child is simulated and the frame is
        /// sending, or when this is the only relevant child. Otherwise only the existing in-task
        /// signal instances under the subframe are removed.
        /// </summary>
        private void RemoveFrameChildHandlerFromTask(ISubFrameHandler frameChild)
        {
            IHILElementHandler subFrameWithTaskLinks = frameChild as IHILElementHandler;
            if (subFrameWithTaskLinks != null)
            {
                if (IsNMOrIsSimulatedAndSendingOrIsTheOnlyChildInFrame(frameChild))
                {
                    this.RemoveFrameHandlerFromTask(frameChild.ParentFrameHandler as HILFrameHandler);
                    return;
                }
                foreach (HILSignalInstanceHandler childVariable in HandlerAccess.GetChildHandlers<HILSignalInstanceHandler>(frameChild))
                {
                    if (GlobalAccessor.BDASHelper.BusCfgData.Entities.Element.ContainsEntity(GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(childVariable.HilSignalInstance)) && childVariable.IsInTask())
                    {
                        TorneTec.Hbc.Data.IObjectBase connectedTask = GetConnectedTask(childVariable.HilPort);
                        this.m_FlexRayConfigManager.GetdSPACENodeConfigurationSupporter().RemoveSignalFromTask(GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(connectedTask),
                                                                                                               GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(childVariable.HilSignalInstance),
                                                                                                               GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(childVariable.HilPort));
                    }
                }
            }
        }

        /// <summary>
        /// Looks only at the channel's direct children. Each frame or subframe is removed and sets
        /// the flag for the branch it belongs to. Any other child throws ArgumentException after
        /// earlier children were already processed, and no branch is refreshed in that case.
        /// </summary>
        private void RemoveChannelHandlerFromTask(HILChannelHandler channelHandler, out bool simulationElementWasDeleted, out bool monitoringElementWasDeleted)
        {
            simulationElementWasDeleted = false;
            monitoringElementWasDeleted = false;
            foreach (IHILElementHandler hilElementHandler in channelHandler.Children)
            {
                HILFrameHandler frameHandler = hilElementHandler as HILFrameHandler;
                if (frameHandler != null)
                {
                    this.RemoveFrameHandlerFromTask(frameHandler);
                    if (hilElementHandler.IsSimulated)
                    {
                        simulationElementWasDeleted = true;
                    }
                    else
                    {
                        monitoringElementWasDeleted = true;
                    }
                }
                else
                {
                    ISubFrameHandler frameChild = hilElementHandler as ISubFrameHandler;
                    if (frameChild != null)
                    {
                        this.RemoveFrameChildHandlerFromTask(frameChild);
                        if (hilElementHandler.IsSimulated)
                        {
                            simulationElementWasDeleted = true;
                        }
                        else
                        {
                            monitoringElementWasDeleted = true;
                        }
                    }
                    else
                    {
                        throw new ArgumentException("Unknown element type", "hilElementHandler");
                    }
                }
            }
        }

        /// <summary>
        /// True when the parent frame is NM, or when the child is simulated and the frame is not
        /// incoming; otherwise the result is IsTheOnlyChildInFrame. Example: a monitored child of
        /// an outgoing non-NM frame with two children returns false.
        /// </summary>
        private static bool IsNMOrIsSimulatedAndSendingOrIsTheOnlyChildInFrame(ISubFrameHandler frameChild)
        {
            if (!frameChild.ParentFrameHandler.IsNM() &&
                (!((IHILElementHandler)frameChild).IsSimulated || frameChild.ParentFrameHandler.IsIncoming()))
            {
                return IsTheOnlyChildInFrame(frameChild);
            }
            return true;
        }

        /// <summary>
        /// True only when the parent frame has exactly one child, and that child is this handler or
        /// itself has exactly one child. The loop body returns on that single child, so it never
        /// runs twice.
        /// </summary>
        private static bool IsTheOnlyChildInFrame(ISubFrameHandler frameChild)
        {
            if (frameChild.ParentFrameHandler.Children.Count == 1)
            {
                foreach (IFilterTreeNode filterTreeNode in frameChild.ParentFrameHandler.Children)
                {
                    return filterTreeNode == frameChild || filterTreeNode.Children.Count == 1;
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Runs inside a write transaction named Remove_Task. Ground-state tasks are never removed,
        /// and the checker must allow the removal; if either guard fails nothing changes. Nodes two
        /// levels below the task are collected without duplicates and removed from their tasks. The
        /// task itself is deleted only if no port is still connected to it afterwards.
        /// </summary>
        public void RemoveTask(TaskHandler taskHandler)
        {
            using (GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect.CreateWriteTransaction("Remove_Task"))
            {
                if (!GlobalAccessor.BDASHelper.BusCfgGroundStateTaskIfc.CanHandleEntity(taskHandler.Task) &&
                    this.m_FlexRayConfigManager.GetdSPACENodeConsistencyChecker().CanTaskBeRemoved(GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(taskHandler.Task)))
                {
                    IList<IFilterTreeNode> frameHandlers = new List<IFilterTreeNode>();
                    foreach (IFilterTreeNode taskElement in taskHandler.Children)
                    {
                        foreach (IFilterTreeNode frameHandler in taskElement.Children)
                        {
                            if (!frameHandlers.Contains(frameHandler))
                            {
                                frameHandlers.Add(frameHandler);
                            }
                        }
                    }
                    // The foreach casts each collected node to HILFrameHandler, so a node of any
                    // other type here throws InvalidCastException.
                    foreach (HILFrameHandler fh in frameHandlers)
                    {
                        this.RemoveFrameHandlerFromTask(fh);
                    }
                    if (!this.IsTaskConnectedWithFrame(taskHandler))
                    {
                        this.m_FlexRayConfigManager.GetdSPACENodeConfigurationSupporter().RemoveTask(GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(taskHandler.Task));
                    }
                    this.SimulationRootElement.SynchronizeBranch();
                    this.MonitoringRootElement.SynchronizeBranch();
                    this.TaskRootElement.SynchronizeBranch();
                }
            }
        }

        private bool IsTaskConnectedWithFrame(TaskHandler taskHandler)
        {
            return IsTaskConnectedWithFrame(taskHandler.Task);
        }

        /// <summary>
        /// A communication task counts as connected when it has any port children. An application
        /// task counts as connected when any of its communication tasks does, checked through this
        /// same method. Every other entity gives false.
        /// </summary>
        private bool IsTaskConnectedWithFrame(TorneTec.Hbc.Data.IObjectBase taskElement)
        {
            if (GlobalAccessor.BDASHelper.BusCfgCommunicationTaskIfc.CanHandleEntity(taskElement))
            {
                IEnumerable<TorneTec.Hbc.Data.IObjectBase> commnicationTaskChilds = GlobalAccessor.BDASHelper.BusCfgCommunicationTaskIfc.Relations.IsParentOfBusCfgAbstractPort.Children(taskElement);
                return commnicationTaskChilds.Any();
            }

            if (GlobalAccessor.BDASHelper.BusCfgApplicationTaskIfc.CanHandleEntity(taskElement))
            {
                IEnumerable<TorneTec.Hbc.Data.IObjectBase> applicationTaskChilds = GlobalAccessor.BDASHelper.BusCfgApplicationTaskIfc.Relations.IsParentOfBusCfgCommunicationTask.Children(taskElement);
                if (applicationTaskChilds != null)
                {
                    foreach (TorneTec.Hbc.Data.IObjectBase communicationtask in applicationTaskChilds)
                    {
                        if (this.IsTaskConnectedWithFrame(communicationtask))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null when there is no node id or the supporter creates nothing. Only the task
        /// root's children are refreshed, not the HIL branches.
        /// </summary>
        public TorneTec.Hbc.Data.IObjectBase CreateApplicationTask(string name)
        {
            TorneTec.Hbc.Data.IObjectBase createdTask = null;
            createdTask = this.CreateTask(ETaskType.ApplicationTask, name);
            this.TaskRootElement.SynchronizeChildren();
            return createdTask;
        }

        /// <summary>
        /// Same flow as CreateApplicationTask, with the dynamic communication task type.
        /// </summary>
        public TorneTec.Hbc.Data.IObjectBase CreateDynamicCommunicationTask(string name)
        {
            TorneTec.Hbc.Data.IObjectBase createdTask = null;
            createdTask = this.CreateTask(ETaskType.DynamicCommunicationTask, name);
            this.TaskRootElement.SynchronizeChildren();
            return createdTask;
        }

        /// <summary>
        /// Same flow as CreateApplicationTask, with the static communication task type.
        /// </summary>
        public TorneTec.Hbc.Data.IObjectBase CreateStaticCommunicationTask(string name)
        {
            TorneTec.Hbc.Data.IObjectBase createdTask = null;
            createdTask = this.CreateTask(ETaskType.StaticCommunicationTask, name);
            this.TaskRootElement.SynchronizeChildren();
            return createdTask;
        }

        /// <summary>
        /// Hands the whole job to the configuration wizard inside a write transaction named
        /// AutoCreate_Tasks. Without a node id, the transaction is opened and closed with no change
        /// and no refresh.
        /// </summary>
        public void AutomaticallyCreateAndConfigureTasks()
        {
            using (GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect.CreateWriteTransaction("AutoCreate_Tasks"))
            {
                string torneTecNodeId = Helper.GetdSPACENodeId();
                if (torneTecNodeId != null)
                {
                    this.m_FlexRayConfigManager.GetdSPACENodeConfigurationWizard().AutomaticallyCreateAndConfigureTasks(torneTecNodeId);

                    this.SimulationRootElement.SynchronizeBranch();
                    this.MonitoringRootElement.SynchronizeBranch();
                    this.TaskRootElement.SynchronizeBranch();
                }
            }
        }

        /// <summary>
        /// Creates the task for the node and, when one is returned, runs the timing and name checks
        /// on its bus-config id. Returns null without a node id or when creation fails.
        /// </summary>
        private TorneTec.Hbc.Data.IObjectBase CreateTask(ETaskType TaskType, string name)
        {
            TorneTec.Hbc.Data.IObjectBase createdTask = null;
            string torneTecNodeId = Helper.GetdSPACENodeId();
            if (torneTecNodeId != null)
            {
                createdTask = this.m_FlexRayConfigManager.GetdSPACENodeConfigurationSupporter().CreateTask(torneTecNodeId, TaskType, name);
                if (createdTask != null)
                {
                    string taskId = GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(createdTask);
                    this.m_FlexRayConfigManager.GetdSPACENodeConsistencyChecker().IsTaskTimingValid(taskId);
                    this.m_FlexRayConfigManager.GetdSPACENodeConsistencyChecker().IsTaskNameValid(taskId);
                }
            }
            return createdTask;
        }

        /// <summary>
        /// Inside one write transaction, takes the distinct ECUs of the given handlers and visits
        /// every frame they receive. A frame's signal instances, or the frame itself when it has
        /// none, are offered for simulation from each sender out port whose ECU is not among the
        /// selected ones. Only the FIBEX, simulation and monitoring roots are refreshed.
        /// </summary>
        public void ConfigureCorrespondedSystem(IList<ECUHandler> ECUHandlers)
        {
            using (GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect.CreateWriteTransaction("CreateCorrespondingSystem"))
            {
                IList<TorneTec.Hbc.Data.IObjectBase> ecus = this.GetECUElements(ECUHandlers);
                string torneTecNodeId = Helper.GetdSPACENodeId();
                foreach (TorneTec.Hbc.Data.IObjectBase frame in this.GetAllReceivingFrames(ecus))
                {
                    IEnumerable<TorneTec.Hbc.Data.IObjectBase> signalInstances = GlobalAccessor.BDASHelper.KMatrixFrameIfc.Relations.IsParentOfKMatrixSignalInstance.Children(frame);
                    // A null or empty signal list means the frame is offered as a whole.
                    if (signalInstances != null && signalInstances.Any())
                    {
                        foreach (TorneTec.Hbc.Data.IObjectBase element in signalInstances)
                        {
                            this.AssignSendingElementForFrameOrSignalIfPossible(ecus, torneTecNodeId, element);
                        }
                    }
                    else
                    {
                        this.AssignSendingElementForFrameOrSignalIfPossible(ecus, torneTecNodeId, frame);
                    }
                }
                this.FIBEXRootElement.SynchronizeBranch();
                this.SimulationRootElement.SynchronizeBranch();
                this.MonitoringRootElement.SynchronizeBranch();
            }
        }

        /// <summary>
        /// Collects the out ports the element is a child of. Each non-null out port owned by an ECU
        /// outside the selection is offered for simulation with its bus-config id. A null port, or
        /// no port at all, sends a low-priority warning carrying the frame id. An element that is
        /// neither a frame nor a signal instance gets an empty list and a warning with a null id.
        /// </summary>
        private void AssignSendingElementForFrameOrSignalIfPossible(IList<TorneTec.Hbc.Data.IObjectBase> ECUs, string torneTecNodeId, TorneTec.Hbc.Data.IObjectBase element)
        {
            IEnumerable<TorneTec.Hbc.Data.IObjectBase> OutputElements;
            if (GlobalAccessor.BDASHelper.KMatrixFrameIfc.CanHandleEntity(element))
            {
                OutputElements = GlobalAccessor.BDASHelper.KMatrixFrameIfc.Relations.IsChildOfKMatrixOutPort.Children(element);
            }
            else if (GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.CanHandleEntity(element))
            {
                OutputElements = GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.Relations.IsChildOfKMatrixOutPort.Children(element);
            }
            else
            {
                OutputElements = new List<TorneTec.Hbc.Data.IObjectBase>();
            }
            if (OutputElements.Any())
            {
                foreach (TorneTec.Hbc.Data.IObjectBase senderElement in OutputElements)
                {
                    if (senderElement != null)
                    {
                        // GetFirstElement returns null when the out port has no ECU, and the list
                        // is then searched for null.
                        if (!ECUs.Contains(this.GetFirstElement(GlobalAccessor.BDASHelper.KMatrixOutPortIfc.Relations.IsChildOfKMatrixECU.Children(senderElement))))
                        {
                            AssignElementToSimulationIfPossible(torneTecNodeId, element, GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(senderElement));
                        }
                    }
                    else
                    {
                        this.SendMessage(torneTec.FlexRayMM.MessageManager.Interfaces.MessageIDList.Message_WARNING_ELEMENT_DOESNT_HAVE_A_SENDER,
                                         torneTec.FlexRayMM.MessageManager.Interfaces.MessagePriority.Low,
                                         GetFrameIdToFrameOrSignalInstance(element));
                    }
                }
            }
            else
            {
                this.SendMessage(torneTec.FlexRayMM.MessageManager.Interfaces.MessageIDList.Message_WARNING_ELEMENT_DOESNT_HAVE_A_SENDER,
                                 torneTec.FlexRayMM.MessageManager.Interfaces.MessagePriority.Low,
                                 GetFrameIdToFrameOrSignalInstance(element));
            }
        }

        /// <summary>
        /// For a signal instance, the id comes from the first frame it belongs to; First throws
        /// InvalidOperationException if it belongs to none. Other entities give null.
        /// </summary>
        private static string GetFrameIdToFrameOrSignalInstance(TorneTec.Hbc.Data.IObjectBase element)
        {
            if (GlobalAccessor.BDASHelper.KMatrixFrameIfc.CanHandleEntity(element))
            {
                return GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(element);
            }
            if (GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.CanHandleEntity(element))
            {
                TorneTec.Hbc.Data.IObjectBase frame = GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.Relations.IsChildOfKMatrixFrame.Children(element).First();
                return GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(frame);
            }
            return null;
        }

        /// <summary>
        /// The element id is read through the K-matrix accessor, while the out port id arrives as a
        /// bus-config id. Frames and signal instances each go through their own check and assign
        /// pair; other entities are ignored.
        /// </summary>
        private void AssignElementToSimulationIfPossible(string torneTecNodeId, TorneTec.Hbc.Data.IObjectBase element, string outPortId)
        {
            string id = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(element);
            if (GlobalAccessor.BDASHelper.KMatrixFrameIfc.CanHandleEntity(element))
            {
                if (this.m_FlexRayConfigManager.GetdSPACENodeConsistencyChecker().CanFrameBeSimulated(torneTecNodeId, id, outPortId))
                {
                    this.m_FlexRayConfigManager.GetdSPACENodeConfigurationSupporter().AssignFrameToSimulation(torneTecNodeId, id, outPortId);
                }
            }
            else if (GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.CanHandleEntity(element) && this.m_FlexRayConfigManager.GetdSPACENodeConsistencyChecker().CanSignalBeSimulated(torneTecNodeId, id, outPortId))
            {
                this.m_FlexRayConfigManager.GetdSPACENodeConfigurationSupporter().AssignSignalToSimulation(torneTecNodeId, id, outPortId);
            }
        }

        #region "Configure Corresponding System Helper"
        /// <summary>
        /// Keeps the order in which ECUs are first seen and drops repeated ECU objects; the
        /// Contains check is linear, so the whole pass is quadratic in the handler count.
        /// </summary>
        private IList<TorneTec.Hbc.Data.IObjectBase> GetECUElements(IList<ECUHandler> ecuHandlers)
        {
            IList<TorneTec.Hbc.Data.IObjectBase> ecus = new List<TorneTec.Hbc.Data.IObjectBase>();
            foreach (ECUHandler ecu in ecuHandlers)
            {
                if (!ecus.Contains(ecu.Ecu))
                {
                    ecus.Add(ecu.Ecu);
                }
            }
            return ecus;
        }


        /// <summary>
        /// Lazy: yields frames per ECU and per in port, and skips null relation results. A frame
        /// received on several in ports, or by several selected ECUs, is yielded once for each, so
        /// it can be processed more than once.
        /// </summary>
        private IEnumerable<TorneTec.Hbc.Data.IObjectBase> GetAllReceivingFrames(IList<TorneTec.Hbc.Data.IObjectBase> ecus)
        {
            foreach (TorneTec.Hbc.Data.IObjectBase ecu in ecus)
            {
                IEnumerable<TorneTec.Hbc.Data.IObjectBase> inPorts = GlobalAccessor.BDASHelper.KMatrixECUIfc.Relations.IsParentOfKMatrixInPort.Children(ecu);
                if (inPorts != null)
                {
                    foreach (TorneTec.Hbc.Data.IObjectBase inPort in inPorts)
                    {
                        IEnumerable<TorneTec.Hbc.Data.IObjectBase> frames = GlobalAccessor.BDASHelper.KMatrixInPortIfc.Relations.IsParentOfKMatrixFrame.Children(inPort);
                        if (frames != null)
                        {
                            foreach (TorneTec.Hbc.Data.IObjectBase frame in frames)
                            {
                                yield return frame;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for a null or empty sequence instead of throwing like First.
        /// </summary>
        private TorneTec.Hbc.Data.IObjectBase GetFirstElement(IEnumerable<TorneTec.Hbc.Data.IObjectBase> Elements)
        {
            if (Elements != null && Elements.Any())
            {
                return Elements.First();
            }
            return null;
        }
        #endregion
        #region "Involvement in global settings"

        /// <summary>
        /// Sets the cluster's XCP master node id to the K-matrix id of the first ECU whose short
        /// name equals the argument, then returns. With a null argument or no match, the id is
        /// cleared and the FIBEX tree is refreshed. The cluster is the first top node, so First
        /// throws InvalidOperationException when there is none.
        /// </summary>
        public void SetXcpMasterEcu(string ecuShortName)
        {
            TorneTec.Hbc.Data.IObjectBase cluster = GlobalAccessor.BDASHelper.BusCfgClusterIfc.TopNodes.First();
            if (ecuShortName != null)
            {
                foreach (TorneTec.Hbc.Data.IObjectBase ecu in GlobalAccessor.BDASHelper.KMatrixECUIfc.TopNodes)
                {
                    if (GlobalAccessor.BDASHelper.KMatrixShortNameAccessor.GetValue(ecu).Equals(ecuShortName))
                    {
                        GlobalAccessor.ParameterAccess.SetParameter(cluster, GlobalAccessor.BDASHelper.BusCfgClusterIfc.Data.XCPMasterNodeId, GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(ecu));
                        return;
                    }
                }
            }

            GlobalAccessor.ParameterAccess.SetParameter<string>(cluster, GlobalAccessor.BDASHelper.BusCfgClusterIfc.Data.XCPMasterNodeId, null);
            this.FIBEXRootElement.SynchronizeBranch();
        }

        /// <summary>
        /// Refreshes the FIBEX, simulation, monitoring and task roots in that order, then raises
        /// OnSynchronizationFinished if anything is subscribed. The configuration-updated and
        /// data-set-or-cleared events also lead here.
        /// </summary>
        public void SynchronizeBranchesOfAllRootElements()
        {
            this.FIBEXRootElement.SynchronizeBranch();
            this.SimulationRootElement.SynchronizeBranch();
            this.MonitoringRootElement.SynchronizeBranch();
            this.TaskRootElement.SynchronizeBranch();
            if (OnSynchronizationFinished != null)
            {
                OnSynchronizationFinished(this, new EventArgs());
            }
        }
        #endregion

        /// <summary>
        /// Asks the membership handler to synchronize each ECU membership node of the project
        /// settings, one at a time.
        /// </summary>
        private void ReconfigureChannelMemberships()
        {
            foreach (TorneTec.Hbc.Data.IObjectBase torneTecNode in this.GetAllForeignTorneTecNodes())
            {
                this.m_FlexRayConfigManager.GetCCMembershipHandler().SynchronizeMemberships(torneTecNode);
            }
        }

        /// <summary>
        /// Lazy wrapper over the ECU membership children of the project settings; a null relation
        /// result gives an empty sequence.
        /// </summary>
        private IEnumerable<TorneTec.Hbc.Data.IObjectBase> GetAllForeignTorneTecNodes()
        {
            IEnumerable<TorneTec.Hbc.Data.IObjectBase> eCUs = GlobalAccessor.BDASHelper.BusCfgProjectSettings.Relations.IsParentOfBusCfgECUMembership.Children(GlobalAccessor.ProjectSettings);
            if (eCUs != null)
            {
                foreach (TorneTec.Hbc.Data.IObjectBase eCU in eCUs)
                {
                    yield return eCU;
                }
            }
        }
    }
}
