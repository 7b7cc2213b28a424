/*
 * Connects the GUI filter trees to the FlexRay configuration manager. It builds four root element
 * handlers (FIBEX, simulation, monitoring and task) over the FIBEX data and the node data. It
 * turns user actions on tree nodes into assign and remove calls on the manager's node
 * configuration supporter, with the manager's consistency checker deciding what is allowed. The
 * assignment actions first widen the chosen handlers to their frame where the frame must be taken
 * as a whole, then collect frame and signal instance handlers with GetChildHandlers. They apply
 * the checked operation using the node id and finally resynchronize the affected root branches so
 * the trees show the changed data. Child add and remove events on the simulation, monitoring and
 * task trees are tracked recursively to mark the configuration project as changed, while hardware,
 * FIBEX import and data set or clear events trigger resynchronization.
 */
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    /// <summary>
    /// Holds the four root handlers and the data they read. Callers bind trees through the internal
    /// root properties and change assignments through the public methods, and most of those methods
    /// end by resynchronizing the roots they touched.
    /// </summary>
    internal class DataManagerTreeNodeTransformer
    {
        /// <summary>
        /// Node data structure that the HIL and task roots are built on. It is also queried with
        /// ContainsElement to check that a frame, port or signal instance is still present before
        /// it is removed from a task.
        /// </summary>
        IDataStructure torneTecNodeData = null;
        /// <summary>
        /// FIBEX data structure; SetXcpMasterEcu searches its ECU elements by short name.
        /// </summary>
        IDataStructure fibexDataStructure = null;
        /// <summary>
        /// Source of the node configuration supporter, consistency checker and configuration
        /// wizard. They are fetched from it on every use rather than kept in fields.
        /// </summary>
        IFlexRayConfigurationManager flexRayConfigManager = null;
        /// <summary>
        /// Cached node id. The node id helper fills it from the first ECU in the node data and
        /// checks it again on every call. Local variables with the same name in several methods
        /// shadow this field.
        /// </summary>
        string torneTecNodeId = null;

        /// <summary>
        /// Root handlers for the four trees, created once in the constructor and exposed through
        /// the internal properties below.
        /// </summary>
        ElementHandler fibexRootElement = null;
        ElementHandler monitoringRootElement = null;
        ElementHandler simulationRootElement = null;
        ElementHandler taskRootElement = null;
        /// <summary>
        /// Its IsChanged flag is set whenever a parameter changes or a child node is added to or
        /// removed from a tracked tree.
        /// </summary>
        ConfigurationProjectComponent configurationProjectComponent = null;
        /// <summary>
        /// Delegate through which user messages are raised; the private SendMessage wrapper passes
        /// this object as the sender.
        /// </summary>
        SendMessage sendMessage;

        public DataManagerTreeNodeTransformer(IFlexRayConfigurationManager flexRayConfigManager
            , IDataStructure fibexDataStructure
            , IDataStructure torneTecNodeData
            , GUIProjectComponent guiProjectComponent
            , HardwareConfigurationHelper hardwareHelper
            , FIBEXReaderProjectComponent fibexProjectComponent
            , ConfigurationProjectComponent configProjectComponent
            , SendMessage sendMessage)
        {
            this.flexRayConfigManager = flexRayConfigManager;
            this.torneTecNodeData = torneTecNodeData;
            this.fibexDataStructure = fibexDataStructure;
            this.sendMessage = sendMessage;

            configurationProjectComponent = configProjectComponent;

            // The FIBEX root gets the consistency checker and both data structures. The simulation
            // and monitoring roots share one handler type and differ only in the configuration
            // mode passed in.
            fibexRootElement = new RootHandler(flexRayConfigManager.GetdSPACENodeConsistencyChecker(), fibexDataStructure, torneTecNodeData);
            simulationRootElement = new HILRootHandler(torneTecNodeData, EConfigurationMode.Simulation, guiProjectComponent);
            monitoringRootElement = new HILRootHandler(torneTecNodeData, EConfigurationMode.Monitoring, guiProjectComponent);
            taskRootElement = new TaskRootHandler(torneTecNodeData);

            // Only the simulation, monitoring and task trees are tracked for child changes, so
            // additions or removals under the FIBEX root do not set the changed flag through these
            // handlers.
            RegisterChildrenChangedEvents(simulationRootElement);
            RegisterChildrenChangedEvents(monitoringRootElement);
            RegisterChildrenChangedEvents(taskRootElement);

            // These subscriptions keep the trees in step with outside changes. A hardware change
            // resyncs the HIL trees, a FIBEX import resyncs the FIBEX tree, and a data set or
            // clear resyncs all four roots.
            hardwareHelper.HardwareConfigurationChangedEvent += new EventHandler(HardwareHelper_HardwareConfigurationChangedEvent);
            fibexProjectComponent.FibexImportedChangedEvent += new PropertyChangedEventHandler(fibexProjectComponent_FibexImportedChangedEvent);
            configProjectComponent.DataSetOrClearedEvent += new EventHandler(configProjectComponent_DataSetOrClearedEvent);
        }

        /// <summary>
        /// Notifies the data manager nodes that the something has changed!
        /// </summary>
        public void OnParameterChanged()
        {
            // Only raises the changed flag; no tree is resynchronized here.
            configurationProjectComponent.IsChanged = true;
        }

        void configProjectComponent_DataSetOrClearedEvent(object sender, EventArgs e)
        {
            SynchronizeBranchesOfAllRootElements();
        }

        /// <summary>
        /// Only the FIBEX branch is resynchronized on import; the simulation, monitoring and task
        /// roots are left as they are.
        /// </summary>
        void fibexProjectComponent_FibexImportedChangedEvent(object sender, PropertyChangedEventArgs e)
        {
            this.fibexRootElement.SynchronizeBranch();
        }

    
        /// <summary>
        /// Subscribes the given node's add and remove events to this class. From then on each added
        /// child is subscribed in turn, so tracking spreads down the tree as nodes are added.
        /// </summary>
        void RegisterChildrenChangedEvents(IFilterTreeNode elementHandler)
        {
            elementHandler.ChildElementAddedEvent += new EventHandler<FilterTreeNodeChildEventArgs>(IElementHandler_ChildAdded);
            elementHandler.ChildElementRemovedEvent+= new EventHandler<FilterTreeNodeChildEventArgs>(IElementHandler_ChildRemoved);
        }

        /// <summary>
        /// Marks the project as changed and subscribes the new child, so that later additions or
        /// removals beneath it are tracked too.
        /// </summary>
        void IElementHandler_ChildAdded(object sender, FilterTreeNodeChildEventArgs e)
        {
            configurationProjectComponent.IsChanged = true;

            e.Child.ChildElementAddedEvent += new EventHandler<FilterTreeNodeChildEventArgs>(IElementHandler_ChildAdded);
            e.Child.ChildElementRemovedEvent += new EventHandler<FilterTreeNodeChildEventArgs>(IElementHandler_ChildRemoved);
        }

        /// <summary>
        /// Walks the removed subtree depth first, setting the changed flag and unsubscribing every
        /// node from both events. Unsubscribing with a fresh delegate works because C# delegates
        /// compare equal when they wrap the same method on the same target.
        /// </summary>
        void ChildRemoved(IFilterTreeNode Child)
        {
            configurationProjectComponent.IsChanged = true;

            foreach (IFilterTreeNode item in Child.Children)
            {
                ChildRemoved(item);
            }

            Child.ChildElementAddedEvent -= new EventHandler<FilterTreeNodeChildEventArgs>(IElementHandler_ChildAdded);
            Child.ChildElementRemovedEvent -= new EventHandler<FilterTreeNodeChildEventArgs>(IElementHandler_ChildRemoved);
        }

        void IElementHandler_ChildRemoved(object sender, FilterTreeNodeChildEventArgs e)
        {
            ChildRemoved(e.Child);
        }

        /// <summary>
        /// Gets the simulation root element handler. This is the root element handler for
        /// the tree node of the simulation tab page.
        /// </summary>
        internal ElementHandler SimulationRootElement
        {
            get
            {
                return simulationRootElement;
            }
        }

        /// <summary>
        /// Gets the FIBEX root element handler.
        /// </summary>
        /// <remarks>
        /// This is the root element handler for
        /// the tree node of the FIBEX tab page.
        /// </remarks>
        internal ElementHandler FIBEXRootElement
        {
            get
            {
                return fibexRootElement;
            }
        }

        /// <summary>
        /// Gets the monitoring root element handler. This is the root element handler for
        /// the tree node of the monitoring tab page.
        /// </summary>
        internal ElementHandler MonitoringRootElement
        {
            get
            {
                return monitoringRootElement;
            }
        }

        /// <summary>
        /// Gets the task root element handler. This is the root element handler for
        /// the tree node of the task tab page.
        /// </summary>
        internal ElementHandler TaskRootElement
        {
            get
            {
                return taskRootElement;
            }
        }

        /// <summary>
        /// Assigns elements (either FIBEX elements or substitute ports) to the actual configuration mode.
        /// </summary>
        /// <param name="elementHandlers">The element handlers. Only the parents of element data protocol
        /// data units, and signal instances can be assigned a fibex element, and only receiving frames 
        /// and signal instances can be assigned a substitute port.</param>
        /// <param name="mode">The configuration mode to which the element handlers should be assigned.</param>
        public void AssignElementHandlersToConfiguration(IEnumerable<IFilterTreeNode> elementHandlers, ConfigurationMode mode)
        {
            // Both helpers are fetched once per call. The supporter performs the assignments and
            // the checker decides, element by element, whether each assignment is allowed.
            IdSPACENodeConfigurationSupporter torneTecNodeSupporter = flexRayConfigManager.GetdSPACENodeConfigurationSupporter();
            IdSPACENodeConsistencyChecker torneTecNodeChecker = flexRayConfigManager.GetdSPACENodeConsistencyChecker();

            CheckFunction CanFrameAssigned;
            CheckFunction CanSignalAssigned;
            DoMedthod AssignFrame;
            DoMedthod AssignSignale;

            // Any mode other than Simulation falls to the monitoring pair. The checks and
            // assignments are chosen once here, so the loop below is identical for both modes.
            if (mode == ConfigurationMode.Simulation)
            {
                CanFrameAssigned = new CheckFunction(torneTecNodeChecker.CanFrameBeSimulated);
                CanSignalAssigned = new CheckFunction(torneTecNodeChecker.CanSignalBeSimulated);
                AssignFrame = new DoMedthod(torneTecNodeSupporter.AssignFrameToSimulation);
                AssignSignale = new DoMedthod(torneTecNodeSupporter.AssignSignalToSimulation);
            }
            else
            {
                CanFrameAssigned = new CheckFunction(torneTecNodeChecker.CanFrameBeMonitored);
                CanSignalAssigned = new CheckFunction(torneTecNodeChecker.CanSignalBeMonitored);
                AssignFrame = new DoMedthod(torneTecNodeSupporter.AssignFrameToMonitoring);
                AssignSignale = new DoMedthod(torneTecNodeSupporter.AssignSignalToMonitoring);
            }

            IFilterTreeNode currentElementHandler;

            foreach (IFilterTreeNode elementHand in elementHandlers)
            { 
                // The loop variable is copied so the widening helpers can replace it by reference.
                currentElementHandler = elementHand;

                // In simulation, a node under a sending frame or an NM frame is widened to the
                // whole frame; in monitoring, only NM frames cause widening. Example: choosing one
                // signal instance of a sending frame for simulation passes the whole frame on, so
                // every signal instance of that frame is offered for assignment.
                if (mode == ConfigurationMode.Simulation)
                {
                    SetToFrameIfUnderSendingOrNM(ref currentElementHandler);
                }
                else
                {
                    SetToFrameIfUnderNM(ref currentElementHandler);
                }

                // The possibly widened node is expanded inside this call into the frame and signal
                // instance handlers it contains.
                AssignElementHandlerToConfiguration(currentElementHandler, CanFrameAssigned, CanSignalAssigned, AssignFrame, AssignSignale);
            }

            // All three trees show assignment state, so each is resynchronized once after the
            // whole batch rather than once per element.
            fibexRootElement.SynchronizeBranch();
            simulationRootElement.SynchronizeBranch();
            monitoringRootElement.SynchronizeBranch();
        }

        /// <summary>
        /// Sets the element handler to its frame element handler, if it is a child of FIBEX NM Frames.
        /// </summary>
        /// <param name="elementHandler">The element handler.</param>
        private static void SetToFrameIfUnderNM(ref IFilterTreeNode elementHandler)
        {
            // Nodes that are not frame children, such as frames themselves, pass through
            // unchanged.
            IFrameChildHandler frameChild = elementHandler as IFrameChildHandler;
            if (frameChild != null && frameChild.Frame.IsNM())
            {
                elementHandler = frameChild.Frame;            
            }                    
        }

        /// <summary>
        /// Sets the element handler to its frame element handler, 
        /// if its a child of sending FIBEX frames,
        /// or it is a child of FIBEX NM Frames.
        /// </summary>
        /// <param name="elementHandler">The element handler.</param>
        private static void SetToFrameIfUnderSendingOrNM(ref IFilterTreeNode elementHandler)
        {
            IFrameChildHandler frameChild = elementHandler as IFrameChildHandler;
            if (frameChild != null)
            {
                // A frame that is not incoming is treated as sending. Both sending frames and NM
                // frames are taken as a whole.
                if (!frameChild.Frame.IsIncoming() || frameChild.Frame.IsNM())
                {
                    elementHandler = frameChild.Frame;
                }
            }
        }

        /// <summary>
        /// Assigns an element handler to a configuration.
        /// </summary>
        /// <param name="elementHandler">The element handler.</param>
        /// <param name="CanFrameAssigned">The function which checks whether the FIBEX frame or substitute port, if that is applicable,
        /// assigned to a FIBEX SubFrame or signal instance can be assigned.</param>
        /// <param name="CanSignalAssigned">The delegate function which checks whether the FIBEX signal or substitute port, if that is applicable,
        /// assigned to a FIBEX SignalInstance can be assigned.</param>
        /// <param name="AssignFrame">The delegate function which assigns the FIBEX frame or substitute port, if that is applicable,
        /// to a FIBEX SubFrame or signal instance.</param>
        /// <param name="AssignSignale">The delegate function which assigns the FIBEX signal or substitute port, if that is applicable,
        /// to a FIBEX SignalInstance.</param>
        void AssignElementHandlerToConfiguration(IFilterTreeNode elementHandler,
            CheckFunction CanFrameAssigned,
            CheckFunction CanSignalAssigned,
            DoMedthod AssignFrame,
            DoMedthod AssignSignale)
        {
            // Without a node in the node data nothing is assigned and the call returns without any
            // message.
            string nodeId = GetdSPACENodeId();

            if (nodeId != null)
            {
                // GetChildHandlers returns the node itself when it is a FrameHandler, otherwise
                // the nearest FrameHandler nodes below it. A frame that has children is skipped
                // here, so only frames without sub-nodes are assigned as a whole, using the frame
                // id and the ECU port id.
                foreach (FrameHandler frameHandler in GetChildHandlers<FrameHandler>(elementHandler))
                {
                    if (frameHandler.Children.Count == 0 && CanFrameAssigned(nodeId, frameHandler.Frame.Id, frameHandler.ECUPort.Id))
                    {
                        AssignFrame(nodeId, frameHandler.Frame.Id, frameHandler.ECUPort.Id);
                    }
                }
                // Signal instances are checked and assigned individually, each with the ECU port
                // of its frame.
                foreach (SignalInstanceHandler sigHandler in GetChildHandlers<SignalInstanceHandler>(elementHandler))
                {
                    if (CanSignalAssigned(nodeId, sigHandler.SignalInstance.Id, sigHandler.Frame.ECUPort.Id))
                    {
                        AssignSignale(nodeId, sigHandler.SignalInstance.Id, sigHandler.Frame.ECUPort.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Assigns the element handlers to a task.
        /// </summary>
        /// <param name="hilElementHandlers">The hil element handlers. Only the parent (not the only child), of element data communication 
        /// element instances, and signal instances can be assigned to a task.</param>
        /// <param name="taskHandler">The task to which the element handlers should be assigned.</param>
        public void AssignElementHandlersToTask(IEnumerable<IHILElementHandler> hilElementHandlers, TaskHandler taskHandler)
        {
            IHILElementHandler currentHilElement;

            foreach (IHILElementHandler hilElementHand in hilElementHandlers)
            {
                currentHilElement = hilElementHand;

                // The handler's own IsSimulated flag picks the widening rule, mirroring the
                // configuration assignment: simulated nodes under sending or NM frames go to the
                // frame, and monitored nodes only under NM frames.
                if (currentHilElement.IsSimulated)
                {
                    SetToFrameIfUnderSendingOrNM(ref currentHilElement);
                }
                else
                {
                    SetToFrameIfUnderNM(ref currentHilElement);
                }

                // Frames without sub-nodes go through one helper and signal instances through the
                // other. Both helpers skip elements that are already in a task.
                AssignChildFramesToTask(currentHilElement, taskHandler);
                AssignChildSignalInstancesToTask(currentHilElement, taskHandler);
            }

            // The simulation, monitoring and task trees are resynchronized once after the whole
            // batch.
            simulationRootElement.SynchronizeBranch();
            monitoringRootElement.SynchronizeBranch();
            taskRootElement.SynchronizeBranch();
        }

        void AssignChildSignalInstancesToTask(IHILElementHandler hilElementHandler, TaskHandler taskHandler)
        {
            // Assigns a signal instance only when the checker finds it compatible with the task on
            // its HIL port and it is not yet in a task. The supporter takes the task id first,
            // then the element id and the port id.
            foreach (HILSignalInstanceHandler sigInstHanlder in GetChildHandlers<HILSignalInstanceHandler>(hilElementHandler))
            {
                if (flexRayConfigManager.GetdSPACENodeConsistencyChecker().IsSignalWithTaskCompatible(
                            sigInstHanlder.HilSignalInstance.Id, taskHandler.Task.Id, sigInstHanlder.HilPort.Id) &&
                            !sigInstHanlder.IsInTask())
                {
                    flexRayConfigManager.GetdSPACENodeConfigurationSupporter().AssignSignalToTask(taskHandler.Task.Id, sigInstHanlder.HilSignalInstance.Id, sigInstHanlder.HilPort.Id);
                }
            }
        }

        void AssignChildFramesToTask(IHILElementHandler hilElementHandler, TaskHandler taskHandler)
        {
            // A frame that has children is skipped here, because its signal instances are handled
            // individually by the signal helper.
            foreach (HILFrameHandler hilFrameHandler in GetChildHandlers<HILFrameHandler>(hilElementHandler))
            {
                if (hilFrameHandler.Children.Count == 0 && flexRayConfigManager.GetdSPACENodeConsistencyChecker().IsFrameWithTaskCompatible(
                            hilFrameHandler.HilFrame.Id, taskHandler.Task.Id, hilFrameHandler.HilPort.Id) && !hilFrameHandler.IsInTask())
                {
                    flexRayConfigManager.GetdSPACENodeConfigurationSupporter().AssignFrameToTask(taskHandler.Task.Id, hilFrameHandler.HilFrame.Id, hilFrameHandler.HilPort.Id);
                }
            }
        }

        /// <summary>
        /// Sets the element handler to its frame element handler, if its a child of NM frames.
        /// </summary>
        /// <param name="hilElementHandler">The hilElement handler.</param>
        private static void SetToFrameIfUnderNM(ref IHILElementHandler hilElementHandler)
        {
            // The HIL handler is passed through the filter-node overload and the result is cast
            // back with as, so it becomes null if the frame handler chosen does not implement
            // IHILElementHandler.
            IFilterTreeNode filterNode = hilElementHandler;
            SetToFrameIfUnderNM(ref filterNode);
            hilElementHandler = filterNode as IHILElementHandler;
        }

        /// <summary>
        /// Sets the element handler to its frame element handler, 
        /// if its a child of sending FIBEX frames,
        /// or it is a child of FIBEX NM Frames.
        /// </summary>
        /// <param name="hilElementHandler">The hilElement handler.</param>
        private static void SetToFrameIfUnderSendingOrNM(ref IHILElementHandler hilElementHandler)
        {
            // Same wrapping pattern as the NM-only overload, but using the sending-or-NM rule.
            IFilterTreeNode filterNode = hilElementHandler;
            SetToFrameIfUnderSendingOrNM(ref filterNode);
            hilElementHandler = filterNode as IHILElementHandler;
        }

        /// <summary>
        /// Removes the element handlers from the assigned configuration.
        /// </summary>
        /// <param name="hilElementHandler">The hil element handler.</param>
        /// <returns>True if the element handler was in, otherwise false.</returns>
        bool RemoveElementHandlerFromConfiguration(IHILElementHandler hilElementHandler,
            DoMedthod RemoveFrame,
            DoMedthod RemoveSignal)
        {
            bool found = false;
            string nodeId = GetdSPACENodeId();

            if (nodeId != null)
            {
                foreach (HILFrameHandler child in GetChildHandlers<HILFrameHandler>(hilElementHandler))
                {
                    if (child.Children.Count == 0 &&
                        torneTecNodeData.ContainsElement(child.HilFrame.Id) &&
                        torneTecNodeData.ContainsElement(child.HilPort.Id)
                        )
                    {
                        RemoveFrame(nodeId, child.HilFrame.Id, child.ECUPort.Id);
                        found = true;
                    }
                }

                foreach (HILSignalInstanceHandler child in GetChildHandlers<HILSignalInstanceHandler>(hilElementHandler))
                {
                    if (torneTecNodeData.ContainsElement(child.HilSignalInstance.Id) && torneTecNodeData.ContainsElement(child.HilPort.Id))
                    {
                        RemoveSignal(nodeId, child.HilSignalInstance.Id, child.Frame.ECUPort.Id);
                        found = true;
                    }
                }
            }
            return found;
        }

        void SetToFrameOrSubFrameIfUnderSendingOrNM(ref IHILElementHandler Element)
        {
            IFrameChildHandler frameChild = Element as IFrameChildHandler;
            if (frameChild != null)
            {
                if (frameChild.Frame.IsIncoming() == false)
                {
                    HILSubFrameHandler subFrameHandler = GetSubFrameHandlerIfPossible(Element);
                    if (subFrameHandler != null && !IsStaticSubframe(subFrameHandler) && HasMoreThanOneDynamicHilSubframe(subFrameHandler.Frame))
                    {
                        Element = subFrameHandler;
                    }
                    else
                    {
                        Element = frameChild.Frame as IHILElementHandler;
                    }
                }
                else
                {
                    if (frameChild.Frame.IsNM())
                    {
                        Element = frameChild.Frame as IHILElementHandler;
                    }
                }
            }
        }

        static HILSubFrameHandler GetSubFrameHandlerIfPossible(IHILElementHandler element)
        {
            HILSubFrameHandler ret = element as HILSubFrameHandler;
            if (ret == null)
            {
                ret = element.Parent as HILSubFrameHandler;
            }
            return ret;
        }

        static bool IsStaticSubframe(HILSubFrameHandler subFrameHandler)
        {
            ESubPDUType SubPDUType = (ESubPDUType)subFrameHandler.Subframe.GetParameter("SubPDUType").Value;
            return (SubPDUType == ESubPDUType.Static);
        }

        bool HasMoreThanOneDynamicHilSubframe(IFrameHandler frameHandler)
        {
            int counter = 0;
            foreach (IFilterTreeNode item in frameHandler.Children)
            {
                HILSubFrameHandler subFrameHandler = item as HILSubFrameHandler;
                if (subFrameHandler != null && !IsStaticSubframe(subFrameHandler))
                {
                    ++counter;
                    if (counter > 1)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        void SetToFrameOrSubFrameIfUnderNM(ref IHILElementHandler Element)
        {
            ISignalInstanceHandler signalHandler = Element as ISignalInstanceHandler;
            if (signalHandler != null)
            {
                if (((IFrameChildHandler)signalHandler).Frame.IsNM())
                {
                    Element = Element.Parent as IHILElementHandler;
                }
            }
        }

        /// <summary>
        /// Removes an element handler from a task.
        /// </summary>
        /// <param name="hilElementHandler">The HIL element handler, which should be removed from the task.</param>
        public void RemoveElementHandlerFromTask(IHILElementHandler hilElementHandler)
        {
            // Dispatches on the handler kind. A HIL frame is removed through the frame path, any
            // other frame child through the child path, and anything else is rejected with an
            // ArgumentException.
            HILFrameHandler hilFrame = hilElementHandler as HILFrameHandler;

            if (hilFrame != null)
            {
                RemoveFrameHandlerFromTask(hilFrame);

                // Only the tree matching the handler's mode is resynchronized, followed by the
                // frame's own path.
                if (hilElementHandler.IsSimulated)
                {
                    simulationRootElement.SynchronizeBranch();
                }
                else
                {
                    monitoringRootElement.SynchronizeBranch();
                }
                hilFrame.SynchronizePath();
            }
            else
                if (hilElementHandler is IFrameChildHandler)
                {
                    // Frame children other than HIL frames take the child path. The tree matching
                    // the handler's mode is then resynchronized, followed by the child's own path.
                    IFrameChildHandler frameChild = (IFrameChildHandler)hilElementHandler;

                    RemoveFrameChildHandlerFromTask(frameChild);

                    if (hilElementHandler.IsSimulated)
                    {
                        simulationRootElement.SynchronizeBranch();
                    }
                    else
                    {
                        monitoringRootElement.SynchronizeBranch();
                    }
                    (frameChild as ElementHandler).SynchronizePath();
                }
                else
                {
                    throw new ArgumentException("Unknown element type", "hilElementHandler");
                }
        }

        void RemoveFrameHandlerFromTask(HILFrameHandler frameHandler)
        {
            //If it has children, it is a node model frame and it doesn't belong to a task
            if (frameHandler.Children.Count == 0)
            {
                // A frame without sub-nodes is removed only when its HIL port has a task parent,
                // the frame is still in the node data, and the handler reports that it is in a
                // task.
                IElement connectedTask = GetConnectedTask(frameHandler.HilPort);
                if (connectedTask == null)
                {
                    return;
                }

                if (torneTecNodeData.ContainsElement(frameHandler.HilFrame.Id) && frameHandler.IsInTask())
                {
                    flexRayConfigManager.GetdSPACENodeConfigurationSupporter().RemoveFrameFromTask(
                        connectedTask.Id, frameHandler.HilFrame.Id, frameHandler.HilPort.Id);
                }
            }
            else
            {
                // For a frame with children, every signal instance that is in a task is first
                // removed from its task. All of them are then offered to the task found on the
                // last signal's port.
                IList<HILSignalInstanceHandler> sigHandlers = GetChildHandlers<HILSignalInstanceHandler>(frameHandler);

                #region Remove in task assigned signals
                foreach (HILSignalInstanceHandler sigHandler in sigHandlers)
                {
                    if (torneTecNodeData.ContainsElement(sigHandler.HilSignalInstance.Id) && sigHandler.IsInTask())
                    {
                        flexRayConfigManager.GetdSPACENodeConfigurationSupporter().RemoveSignalFromTask(
                            GetConnectedTask(sigHandler.HilPort).Id, sigHandler.HilSignalInstance.Id, sigHandler.HilPort.Id);
                    }
                }
                #endregion

                #region Connect all signals to last used task
                // The task is looked up from the port of the last signal instance after the
                // removals; if that port has no task parent, nothing is reassigned. This indexing
                // needs the list to hold at least one signal instance.
                IElement lastConnectedTask = GetConnectedTask(sigHandlers[sigHandlers.Count - 1].HilPort);
                if (lastConnectedTask != null)
                {
                    foreach (HILSignalInstanceHandler sigHandler in sigHandlers)
                    {
                        if (flexRayConfigManager.GetdSPACENodeConsistencyChecker().IsSignalWithTaskCompatible(
                            sigHandler.HilSignalInstance.Id, lastConnectedTask.Id, sigHandler.HilPort.Id) &&
                            !sigHandler.IsInTask())
                        {
                            flexRayConfigManager.GetdSPACENodeConfigurationSupporter().AssignSignalToTask(lastConnectedTask.Id, sigHandler.HilSignalInstance.Id, sigHandler.HilPort.Id);
                        }
                    }
                }
                #endregion
            }
        }

        void RemoveFrameChildHandlerFromTask(IFrameChildHandler frameChild)
        {
            // Handlers that are not HIL element handlers are ignored.
            IHILElementHandler frameChildElementHandler = frameChild as IHILElementHandler;
            if (frameChildElementHandler != null)
            {
                // When the child stands for the whole frame (NM, simulated and sending, or the
                // only child), the whole frame is removed from its task. Otherwise only the signal
                // instances under this child are taken out of their tasks.
                if (IsNMOrIsSimulatedAndSendingOrIsTheOnlyChildInFrame(frameChild))
                {
                    RemoveFrameHandlerFromTask(frameChild.Frame as HILFrameHandler);
                }
                else
                {
                    foreach (HILSignalInstanceHandler sigHandler in GetChildHandlers<HILSignalInstanceHandler>(frameChild))
                    {
                        if (torneTecNodeData.ContainsElement(sigHandler.HilSignalInstance.Id) && sigHandler.IsInTask())
                        {
                            flexRayConfigManager.GetdSPACENodeConfigurationSupporter().RemoveSignalFromTask(
                                GetConnectedTask(sigHandler.HilPort).Id, sigHandler.HilSignalInstance.Id, sigHandler.HilPort.Id);
                        }
                    }
                }
            }
        }

        bool IsNMOrIsSimulatedAndSendingOrIsTheOnlyChildInFrame(IFrameChildHandler frameChild)
        {
            // Example: a simulated signal instance under a frame that is not incoming yields true
            // even when that frame has several children.
            return 
                frameChild.Frame.IsNM() ||
                (
                    ((IHILElementHandler)frameChild).IsSimulated && 
                    frameChild.Frame.IsIncoming() == false
                ) ||
                IsTheOnlyChildInFrame(frameChild);
        }

        bool IsTheOnlyChildInFrame(IFrameChildHandler frameChild)
        {
            // True when the frame has exactly one child and that child is this node, or when that
            // single child has exactly one child of its own. The loop returns on its first and
            // only pass.
            if (frameChild.Frame.Children.Count == 1)
            {
                foreach (IFilterTreeNode child in frameChild.Frame.Children)
                {
                    return child == frameChild ? true : child.Children.Count == 1;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes a task.
        /// </summary>
        /// <param name="taskHandler">The task, which should be removed.</param>
        public void RemoveTask(TaskHandler taskHandler)
        {
            // Global application tasks are never removed, and the checker must also allow the
            // removal of the task.
            if (taskHandler.Task.Type != EElementType.GlobalApplicationTask && flexRayConfigManager.GetdSPACENodeConsistencyChecker().CanTaskBeRemoved(taskHandler.Task.Id))
            {
                // The children are copied first, so the loop does not enumerate the live
                // collection while frames are taken out of the task. The foreach casts every child
                // to HILFrameHandler.
                IList<IFilterTreeNode> TaskFrames = new List<IFilterTreeNode>(taskHandler.Children);
                foreach (HILFrameHandler frameHandler in TaskFrames)
                {
                    RemoveFrameHandlerFromTask(frameHandler);
                }

                // The task element itself is deleted only when no process call remains on it after
                // its frames were removed.
                if (!IsTaskConnectedWithFrame(taskHandler))
                {
                    flexRayConfigManager.GetdSPACENodeConfigurationSupporter().RemoveTask(taskHandler.Task.Id);
                }

                simulationRootElement.SynchronizeBranch();
                monitoringRootElement.SynchronizeBranch();
                taskHandler.SynchronizePath();
            }
        }

        bool IsTaskConnectedWithFrame(TaskHandler taskHandler)
        {
            return IsTaskConnectedWithFrame(taskHandler.Task);
        }

        bool IsTaskConnectedWithFrame(IElement taskElement)
        {
            // A plain task counts as connected when it has at least one static or dynamic process
            // call child.
            if (taskElement.Type == EElementType.Task)
            {
                IElement firstStaticProcessCall = GetFirstElement(taskElement.GetChildren(EElementType.StaticProcessCallElement));
                IElement firstDynamicProcessCall = GetFirstElement(taskElement.GetChildren(EElementType.DynamicProcessCallElement));

                return firstStaticProcessCall != null || firstDynamicProcessCall != null;
            }
            IList<IElement> dynTasks;
            // A dynamic communication task is connected when any of its child tasks is connected;
            // every other task type yields false.
            if (taskElement.Type == EElementType.DynamicCommunicationTask)
            {
                dynTasks = taskElement.GetChildren(EElementType.Task);
                if (dynTasks != null)
                {
                    foreach (IElement item in dynTasks)
                    {
                        if (IsTaskConnectedWithFrame(item))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Creates a global application task with all its default settings.
        /// </summary>
        /// <param name="name">The task name.</param>
        public void CreateApplicationTask(string name)
        {
            // An application task gets the combined synchronous, dynamic and asynchronous type.
            // Only the task root's direct children are resynchronized, not the whole branch.
            CreateTask(ETaskType.SynchronousDynamicAndAsynchronous, name);
            taskRootElement.SynchronizeChildren();
        }

        /// <summary>
        /// Creates a dynamic communication task with all its default settings.
        /// </summary>
        /// <param name="name">The task name.</param>
        public void CreateDynamicCommunicationTask(string name)
        {
            // Dynamic communication tasks map to the asynchronous task type.
            CreateTask(ETaskType.Asynchronous, name);
            taskRootElement.SynchronizeChildren();
        }

        /// <summary>
        /// Creates a static commuication task with all its default settings.
        /// </summary>
        /// <param name="name">The task name.</param>
        public void CreateStaticCommunicationTask(string name)
        {
            // Static communication tasks map to the synchronous task type.
            CreateTask(ETaskType.Synchronous, name);
            taskRootElement.SynchronizeChildren();
        }

        /// <summary>
        /// Automaticaly creates and configures tasks for each assigned static and dynamic frame.
        /// </summary>
        public void AutomaticallyCreateAndConfigureTasks()
        {
            string torneTecNodeId = GetdSPACENodeId();

            if (torneTecNodeId != null)
            {
                // The wizard creates and configures the tasks for the node itself. Afterwards the
                // simulation, monitoring and task branches are resynchronized; nothing happens
                // when no node is present.
                flexRayConfigManager.GetdSPACENodeConfigurationWizard()
                .AutomaticallyCreateAndConfigureTasks(torneTecNodeId);

                simulationRootElement.SynchronizeBranch();
                monitoringRootElement.SynchronizeBranch();
                taskRootElement.SynchronizeBranch();
            }
        }

        /// <summary>
        /// Creates a new task.
        /// </summary>
        /// <param name="TaskType">The type of the task.</param>
        /// <param name="name">The task name.</param>
        private void CreateTask(ETaskType TaskType, string name)
        {
            // No task is created when the node data holds no ECU.
            string torneTecNodeId = GetdSPACENodeId();
            if (torneTecNodeId != null)
            {
                IElement task = flexRayConfigManager.GetdSPACENodeConfigurationSupporter()
                    .CreateTask(torneTecNodeId, TaskType, name);

                if (task != null)
                {
                    // Once created, the new task's timing and name are passed to the consistency
                    // checker.
                    flexRayConfigManager.GetdSPACENodeConsistencyChecker().IsTaskTimingValid(task.Id);
                    flexRayConfigManager.GetdSPACENodeConsistencyChecker().IsTaskNameValid(task.Id);
                }
            }
        }

        /// <summary>
        /// Automatically assigns element handlers to the simulation configuration,
        /// whose send the given ECUs.
        /// </summary>
        /// <param name="ECUHandlers">The ECU handlers.</param>
        public void ConfigureCorrespondedSystem(IList<ECUHandler> ECUHandlers)
        {
            // Duplicate ECUs in the handler list collapse to one element, so each ECU's frames are
            // visited once.
            IList<IElement> ECUs = GetECUElements(ECUHandlers);
            string torneTecNodeId = GetdSPACENodeId();

            // Frames come from the out ports of the chosen ECUs. A frame that carries signal
            // instances is handled signal by signal, and a frame without them is handled as a
            // whole.
            foreach (IElement receivingFrame in GetAllReceivingFrames(ECUs))
            {
                IList<IElement> signalInstances = receivingFrame.GetChildren(EElementType.SignalInstance);

                if (signalInstances != null && signalInstances.Count > 0)
                {
                    foreach (IElement signalInstance in signalInstances)
                    {
                        AssignSendingElementForFrameOrSignalIfPossible(ECUs, torneTecNodeId, signalInstance);
                    }
                }
                else
                {
                    AssignSendingElementForFrameOrSignalIfPossible(ECUs, torneTecNodeId, receivingFrame);
                }
            }
            fibexRootElement.SynchronizeBranch();
            simulationRootElement.SynchronizeBranch();
            monitoringRootElement.SynchronizeBranch();
        }

        void AssignSendingElementForFrameOrSignalIfPossible(IList<IElement> ECUs, string torneTecNodeId, IElement element)
        {
            // The first in port parent of the frame or signal instance supplies the port id used
            // for the simulation assignment.
            IElement connectedPort = GetFirstElement(element.GetParents(EElementType.InPort));
            if (connectedPort != null)
            {
                // The element is assigned only when the ECU owning that in port is not among the
                // chosen ECUs; elements whose in port belongs to a chosen ECU are left alone.
                if (ECUs.Contains(GetFirstElement(connectedPort.GetParents(EElementType.ECU))) == false)
                {
                    AssignElementToSimulationIfPossible(torneTecNodeId, element, connectedPort.Id);
                }
            }
            else
            {
                // With no in port, a high priority message carrying the frame id is raised instead
                // of making an assignment.
                SendMessage(MessageIDList.ApplyStandardConfigurationRules_XEPectedInportIsEmpty, MessagePriority.High, GetFrameIdToFrameOrSignalInstance(element));
            }
        }

        static string GetFrameIdToFrameOrSignalInstance(IElement element)
        {
            // A frame yields its own id, a signal instance yields the id of its first frame
            // parent, and any other type yields null. The signal case needs at least one frame
            // parent.
            if (element.Type == EElementType.Frame)
            {
                return element.Id;
            }
            else
                if (element.Type == EElementType.SignalInstance)
                {
                    return element.GetParents(EElementType.Frame)[0].Id;
                }
            return null;
        }

        void AssignElementToSimulationIfPossible(string torneTecNodeId, IElement element, string outPortId)
        {
            // Element types other than frame and signal instance are left untouched; each
            // assignment still has to pass the checker first.
            if (element.Type == EElementType.Frame)
            {
                if (flexRayConfigManager.GetdSPACENodeConsistencyChecker()
                    .CanFrameBeSimulated(torneTecNodeId, element.Id, outPortId))
                {
                    flexRayConfigManager.GetdSPACENodeConfigurationSupporter()
                        .AssignFrameToSimulation(torneTecNodeId, element.Id, outPortId);
                }
            }
            else
                if (element.Type == EElementType.SignalInstance)
                {
                    if (flexRayConfigManager.GetdSPACENodeConsistencyChecker()
                        .CanSignalBeSimulated(torneTecNodeId, element.Id, outPortId))
                    {
                        flexRayConfigManager.GetdSPACENodeConfigurationSupporter()
                            .AssignSignalToSimulation(torneTecNodeId, element.Id, outPortId);
                    }
                }
        }

        IList<IElement> GetECUElements(IList<ECUHandler> ecuHandlers)
        {
            // Keeps the order of first occurrence; Contains on the list makes the duplicate check
            // linear for each handler.
            IList<IElement> ecus = new List<IElement>();

            foreach (ECUHandler ecuHandler in ecuHandlers)
            {
                if (ecus.Contains(ecuHandler.Ecu) == false)
                {
                    ecus.Add(ecuHandler.Ecu);
                }
            }
            return ecus;
        }

        IEnumerable<IElement> GetAllReceivingFrames(IList<IElement> ecus)
        {
            // Lazy iterator: frames are produced while the caller's foreach runs, ECU by ECU and
            // out port by out port. Null child lists are skipped.
            IList<IElement> ecuOutports;
            ICollection<IElement> frames;

            foreach (IElement ecu in ecus)
            {
                if ((ecuOutports = ecu.GetChildren(EElementType.OutPort)) != null)
                {
                    foreach (IElement ecuOutport in ecuOutports)
                    {
                        if ((frames = ecuOutport.GetChildren(EElementType.Frame)) != null)
                        {
                            foreach (IElement frame in frames)
                            {
                                yield return frame;
                            }
                        }
                    }
                }
            }
        }

        IElement GetFirstElement(IList<IElement> Elements)
        {
            // Returns null for both a null and an empty list, so callers need only one null check.
            if (Elements != null && Elements.Count > 0)
            {
                return Elements[0];
            }
            return null;
        }

        void HardwareHelper_HardwareConfigurationChangedEvent(object sender, EventArgs e)
        {
            // A hardware change resynchronizes the simulation and monitoring trees as whole
            // branches, but only the direct children of the task root.
            simulationRootElement.SynchronizeBranch();
            monitoringRootElement.SynchronizeBranch();
            taskRootElement.SynchronizeChildren();
        }

        /// <summary>
        /// Sets the XCP master ECU.
        /// </summary>
        /// <param name="ecuShortName">The ECU short name, the string value which should be set to XCPMasterNodeId. If
        /// this parameter is null XCPMasterNodeId will be null.</param>
        public void SetXcpMasterEcu(string ecuShortName)
        {
            // The XCP master id is stored on the first FlexRay cluster element of the node data.
            IElement torneTecNodeClusterElement = torneTecNodeData.GetElements(EElementType.FlexRayCluster)[0];

            if (ecuShortName != null)
            {
                // ECUs in the FIBEX data are compared by exact, case-sensitive short name. The
                // first match sets its id and returns at once.
                foreach (IElement item in fibexDataStructure.GetElements(EElementType.ECU))
                {
                    if (item.ShortName.Equals(ecuShortName))
                    {
                        torneTecNodeClusterElement.GetParameter("XCPMasterNodeId").Value = item.Id;
                        return;
                    }
                }
            }

            // Reached when the name is null or no ECU matches. The id is cleared in both cases,
            // and then the FIBEX branch is resynchronized.
            torneTecNodeClusterElement.GetParameter("XCPMasterNodeId").Value = null;
            fibexRootElement.SynchronizeBranch();
        }

        /// <summary>
        /// Synchronizes the branches of all root element. 
        /// </summary>
        /// <remarks>
        /// This method is fired when ever a new registry data set is loaded or the registry data was cleared 
        /// for any reason.
        /// </remarks>
        public void SynchronizeBranchesOfAllRootElements()
        {
            // Resynchronizes all four roots; this is also what runs when the configuration data is
            // set or cleared.
            fibexRootElement.SynchronizeBranch();
            simulationRootElement.SynchronizeBranch();
            monitoringRootElement.SynchronizeBranch();
            taskRootElement.SynchronizeBranch();
        }

        void SendMessage(MessageIDList messageId, MessagePriority priority, params object[] parameters)
        {
            // Passes this object as the sender along with the id, priority and parameters.
            this.sendMessage(messageId, priority, this, parameters);
        }

        #region Helper
        static IElement GetConnectedTask(IElement hilPort)
        {
            // The task a HIL port is connected to is its first task parent; a port with none
            // yields null.
            IList<IElement> taskElements = hilPort.GetParents(EElementType.Task);
            if (taskElements != null && taskElements.Count > 0)
            {
                return taskElements[0];
            }
            return null;
        }

        string GetdSPACENodeId()
        {
            // The cached id is reused only while the node data still contains it, so after the
            // data is cleared or reloaded the id is looked up again. Example: if the cached id is
            // missing after a reload, the first ECU's id is cached and returned.
            if (torneTecNodeId != null && torneTecNodeData.ContainsElement(torneTecNodeId))
            {
                return torneTecNodeId;
            }

            // The first ECU in the node data is taken as the node. With no ECU the method returns
            // null and leaves the cache unchanged.
            IList<IElement> torneTecNodeElements = torneTecNodeData.GetElements(EElementType.ECU);

            if (torneTecNodeElements != null && torneTecNodeElements.Count > 0)
            {
                torneTecNodeId = torneTecNodeElements[0].Id;

                return torneTecNodeId;
            }
            return null;
        }
        #endregion

        internal static IList<T> GetChildHandlers<T>(IFilterTreeNode EHandler) where T : class, IFilterTreeNode
        {
            // Depth-first search that stops at the first match on each path, so a matching node is
            // returned alone and its descendants are not searched. Example: for a node of type T
            // the list holds just that node; for a parent with two such children it holds both, in
            // child order.
            List<T> ret = new List<T>();
            T hilElementHandler = EHandler as T;
            if (hilElementHandler != null)
            {
                ret.Add(hilElementHandler);
            }
            else
            {
                foreach (IFilterTreeNode child in EHandler.Children)
                {
                    ret.AddRange(GetChildHandlers<T>(child));
                }
            }
            return ret;
        }

        /// <summary>
        /// Check signature matching the checker's can-simulate and can-monitor methods: node id,
        /// element id, port id.
        /// </summary>
        delegate bool CheckFunction(string nodeId, string elementId, string portId);

        /// <summary>
        /// Action signature for the supporter's assign methods, taking the same three ids in the
        /// same order.
        /// </summary>
        delegate void DoMedthod(string nodeId, string elementId, string portId);

    }
}
