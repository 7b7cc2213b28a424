/*
 * Drives the configuration of a single node held by the data manager from the GUI. It assigns
 * frames and signals to simulation or monitoring, moves them into and out of tasks, creates and
 * removes tasks, imports a FIBEX network and picks a hardware setup. Public methods take selected
 * handlers and use GetChildHandlers to collect the frame and signal handlers below them. Where a
 * frame must be handled as a whole, a selected child is first widened to its frame. Each item is
 * checked with the consistency checker before the configuration supporter changes the data.
 * Afterwards the affected data structure wrappers resynchronize their trees. The node id comes
 * from GetdSPACENodeId, which caches it in a field; methods that test it skip their data changes
 * when it is null.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using torneTec.FlexRayMM.DataManager.Interfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using torneTec.FlexRayMM.ProjectManager.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    /// <summary>
    /// Holds the data manager, four data structure wrappers and a message callback, all received at
    /// construction; none of them is checked for null.
    /// </summary>
    internal class CommandWrapper
    {
        #region Constructors

        /// <summary>
        /// Only stores the collaborators; each wrapper is later used just to resynchronize its root
        /// element after data changes.
        /// </summary>
        public CommandWrapper(IDataManager dataManager, IDataStructureWrapper fibexDataStructure, IDataStructureWrapper simulationDataStructure,
            IDataStructureWrapper monitoringDataStructure, IDataStructureWrapper taskDataStructure, SendMessage sendMessage)
        {
            this.dataManager = dataManager;
            this.fibexDataStructure = fibexDataStructure;
            this.simulationDataStructure = simulationDataStructure;
            this.monitoringDataStructure = monitoringDataStructure;
            this.taskDataStructure = taskDataStructure;
            this.sendMessage = sendMessage;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Chooses the simulation or monitoring pair of check and assign methods once, binds them
        /// to delegates and feeds every selected handler through the same per-element routine. Any
        /// mode other than simulation is treated as monitoring.
        /// </summary>
        public void AssignElementHandlersToConfiguration(IEnumerable<IElementHandler> elementHandlers, ConfigurationMode mode)
        {
            // The supporter and checker are fetched once here and captured by the delegates below,
            // so the loop does not look them up again.
            torneTec.FlexRayMM.DataManager.Interfaces.IdSPACENodeConfigurationSupporter configSupporter = dataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter();
            torneTec.FlexRayMM.DataManager.Interfaces.IdSPACENodeConsistencyChecker consistencyChecker = dataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker();

            CheckFunction CanFrameAssigned;
            CheckFunction CanSignaleAssigned;
            DoMedthod AssignFrame;
            DoMedthod AssignSignale;
            // Only the simulation value selects the simulation methods; every other
            // ConfigurationMode value falls into the monitoring branch.
            if (mode == ConfigurationMode.simulation)
            {
                CanFrameAssigned = consistencyChecker.CanFrameBeSimulated;
                CanSignaleAssigned = consistencyChecker.CanSignalBeSimulated;
                AssignFrame = configSupporter.AssignFrameToSimulation;
                AssignSignale = configSupporter.AssignSignalToSimulation;
            }
            else
            {
                CanFrameAssigned = consistencyChecker.CanFrameBeMonitored;
                CanSignaleAssigned = consistencyChecker.CanSignalBeMonitored;
                AssignFrame = configSupporter.AssignFrameToMonitoring;
                AssignSignale = configSupporter.AssignSignalToMonitoring;
            }

            foreach (var ehand in elementHandlers)
            {
                // A copy is needed because a foreach iteration variable is read-only and cannot be
                // passed by ref to the widening helpers.
                IElementHandler Element = ehand;
                // In simulation a child of a sending or NM frame is replaced by the frame; in
                // monitoring only NM frames do this. For example, picking one signal under an
                // outgoing frame in simulation makes every signal of that frame a candidate.
                if (mode == ConfigurationMode.simulation)
                    SetToFrameIfUnderSendingOrNM(ref Element);
                else
                    SetToFrameIfUnderNM(ref Element);
                AssignElementHandlerToConfiguration(Element, CanFrameAssigned, CanSignaleAssigned, AssignFrame, AssignSignale);
            }

            // All three trees are resynchronized even when no node id was found and nothing was
            // assigned.
            fibexDataStructure.RootElement.SynchronizeBranch();
            simulationDataStructure.RootElement.SynchronizeBranch();
            monitoringDataStructure.RootElement.SynchronizeBranch();
        }

        /// <summary>
        /// Replaces a frame child by its owning frame only when that frame is NM. Handlers that are
        /// not frame children, and children of other frames, are left unchanged.
        /// </summary>
        private static void SetToFrameIfUnderNM(ref IElementHandler elementHandler)
        {
            IFrameChildHandler frameChildHandler = elementHandler as IFrameChildHandler;

            if (frameChildHandler != null && frameChildHandler.Frame.IsNM())
            {
                elementHandler = frameChildHandler.Frame;
            }
        }

        /// <summary>
        /// Replaces a frame child by its owning frame when the frame is not incoming, or when it is
        /// NM. Only an incoming, non-NM frame keeps the child as selected.
        /// </summary>
        private static void SetToFrameIfUnderSendingOrNM(ref IElementHandler elementHandler)
        {
            IFrameChildHandler frameChildHandler = elementHandler as IFrameChildHandler;

            if (frameChildHandler != null)
            {
                if (!frameChildHandler.Frame.IsIncoming() || frameChildHandler.Frame.IsNM())
                {
                    elementHandler = frameChildHandler.Frame;
                }
            }
        }

        /// <summary>
        /// Does nothing without a node id. Frames at or below the handler are assigned whole only
        /// when they have no children. Signal instances are checked and assigned one by one with
        /// their frame's ECU port.
        /// </summary>
        private void AssignElementHandlerToConfiguration(IElementHandler elementHandler, CheckFunction CanFrameAssigned,
            CheckFunction CanSignalAssigned, DoMedthod AssignFrame, DoMedthod AssignSignale)
        {
            string id = GetdSPACENodeId();

            if (id != null)
            {
                foreach (FrameHandler frameHandler in GetChildHandlers<FrameHandler>(elementHandler))
                {
                    // Frames with children are skipped here; their content is reached through the
                    // signal instance loop below.
                    if (frameHandler.Children.Count == 0 && CanFrameAssigned(id, frameHandler.Element.Id, frameHandler.ECUPort.Id))
                    {
                        AssignFrame(id, frameHandler.Element.Id, frameHandler.ECUPort.Id);
                    }
                }

                // GetChildHandlers stops at the first signal instance on each path, so selecting a
                // frame yields all of its signal instances.
                foreach (SignalInstanceHandler signalInstanceHandler in GetChildHandlers<SignalInstanceHandler>(elementHandler))
                {
                    // A signal carries no port of its own here; the port id is taken from the ECU
                    // port of the frame that holds it.
                    if (CanSignalAssigned(id, signalInstanceHandler.Element.Id, signalInstanceHandler.Frame.ECUPort.Id))
                    {
                        AssignSignale(id, signalInstanceHandler.Element.Id, signalInstanceHandler.Frame.ECUPort.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Widens each HIL handler according to its own IsSimulated flag rather than a global mode.
        /// It then assigns the frames and signals below the result to the given task. Unlike
        /// configuration assignment, the FIBEX tree is not resynchronized here, but the task tree
        /// is.
        /// </summary>
        public void AssignElementHandlersToTask(IEnumerable<IHILElementHandler> hilElementHandlers, TaskHandler taskHandler)
        {
            foreach (IHILElementHandler hilElementHandler in hilElementHandlers)
            {
                // Copied so it can be passed by ref, as the foreach variable is read-only.
                IHILElementHandler HILElement = hilElementHandler;
                if (HILElement.IsSimulated)
                    SetToFrameIfUnderSendingOrNM(ref HILElement);
                else
                    SetToFrameIfUnderNM(ref HILElement);
                // Frames are handled before signals; both calls search below the already widened
                // handler.
                AssignChildFramesToTask(HILElement, taskHandler);
                AssignChildSignalInstancesToTask(HILElement, taskHandler);
            }

            simulationDataStructure.RootElement.SynchronizeBranch();
            monitoringDataStructure.RootElement.SynchronizeBranch();
            taskDataStructure.RootElement.SynchronizeBranch();
        }

        /// <summary>
        /// Assigns every HIL signal instance at or below the handler to the task when it is
        /// compatible on its HIL port. Signals already in a task are skipped, so calling this twice
        /// does not reassign them.
        /// </summary>
        private void AssignChildSignalInstancesToTask(IHILElementHandler hilElementHandler, TaskHandler taskHandler)
        {
            foreach (HILSignalInstanceHandler hilSignalInstanceHandler in GetChildHandlers<HILSignalInstanceHandler>(hilElementHandler))
            {
                // The node manager, checker and supporter are looked up through the data manager
                // on every iteration.
                if (dataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker().IsSignalWithTaskCompatible(hilSignalInstanceHandler.Element.Id, taskHandler.Element.Id, hilSignalInstanceHandler.HilPort.Id) &&
                    !hilSignalInstanceHandler.IsInTask())
                {
                    dataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter().AssignSignalToTask(taskHandler.Element.Id, hilSignalInstanceHandler.Element.Id, hilSignalInstanceHandler.HilPort.Id);
                }
            }
        }

        /// <summary>
        /// Assigns only childless HIL frames at or below the handler that are task-compatible and
        /// not already in a task. Frames with children are left to the signal routine.
        /// </summary>
        private void AssignChildFramesToTask(IHILElementHandler hilElementHandler, TaskHandler taskHandler)
        {
            foreach (HILFrameHandler hilFrameHandler in GetChildHandlers<HILFrameHandler>(hilElementHandler))
            {
                if (hilFrameHandler.Children.Count == 0 &&
                    dataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker().IsFrameWithTaskCompatible(hilFrameHandler.Element.Id, taskHandler.Element.Id, hilFrameHandler.HilPort.Id) &&
                    !hilFrameHandler.IsInTask())
                {
                    dataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter().AssignFrameToTask(taskHandler.Element.Id, hilFrameHandler.Element.Id, hilFrameHandler.HilPort.Id);
                }
            }
        }

        /// <summary>
        /// Adapter for HIL handlers: casts to IElementHandler, applies the frame-child rule and
        /// casts back. The final as-cast yields null when the resulting handler is not an
        /// IHILElementHandler.
        /// </summary>
        private static void SetToFrameIfUnderNM(ref IHILElementHandler hilElementHandler)
        {
            IElementHandler elementHandler = hilElementHandler as IElementHandler;

            SetToFrameIfUnderNM(ref elementHandler);
            hilElementHandler = elementHandler as IHILElementHandler;
        }

        /// <summary>
        /// Same adapter for the sending-or-NM rule: an element under a non-incoming or NM frame
        /// becomes that frame, if the frame handler is also a HIL handler.
        /// </summary>
        private static void SetToFrameIfUnderSendingOrNM(ref IHILElementHandler hilElementHandler)
        {
            IElementHandler elementHandler = hilElementHandler as IElementHandler;

            SetToFrameIfUnderSendingOrNM(ref elementHandler);
            hilElementHandler = elementHandler as IHILElementHandler;
        }

        /// <summary>
        /// Removes childless frames and signal instances below the handler through the given
        /// delegates. It acts only when both the element and its HIL port are in the node data, and
        /// returns true when at least one removal call was made. It returns false when no node id
        /// exists.
        /// </summary>
        private bool RemoveElementHandlerFromConfiguration(IHILElementHandler hilElementHandler,
            DoMedthod RemoveFrame, DoMedthod RemoveSignal)
        {
            bool result = false;
            string id = GetdSPACENodeId();

            if (id != null)
            {
                foreach (HILFrameHandler hilFrameHandler in GetChildHandlers<HILFrameHandler>(hilElementHandler))
                {
                    if (hilFrameHandler.Children.Count == 0 && dataManager.GetdSPACENodeData().ContainsElement(hilFrameHandler.Element.Id) && dataManager.GetdSPACENodeData().ContainsElement(hilFrameHandler.HilPort.Id))
                    {
                        // The removal delegate receives the frame's ECU port id, although presence
                        // was checked with the HIL port id.
                        RemoveFrame(id, hilFrameHandler.Element.Id, hilFrameHandler.ECUPort.Id);
                        result = true;
                    }
                }

                foreach (HILSignalInstanceHandler hilSignalInstanceHandler in GetChildHandlers<HILSignalInstanceHandler>(hilElementHandler))
                {
                    if (dataManager.GetdSPACENodeData().ContainsElement(hilSignalInstanceHandler.Element.Id) && dataManager.GetdSPACENodeData().ContainsElement(hilSignalInstanceHandler.HilPort.Id))
                    {
                        RemoveSignal(id, hilSignalInstanceHandler.Element.Id, hilSignalInstanceHandler.Frame.ECUPort.Id);
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// For a signal instance under a non-incoming or NM frame, replaces it by its direct
        /// Parent, which may be a frame or an intermediate level. Non-signal handlers are left as
        /// they are.
        /// </summary>
        private void SetToFrameOrSubFrameIfUnderSendingOrNM(ref IHILElementHandler Element)
        {
            ISignalInstanceHandler signalInstance = Element as ISignalInstanceHandler;

            if (signalInstance != null)
            {
                if (!signalInstance.Frame.IsIncoming() || signalInstance.Frame.IsNM())
                {
                    Element = Element.Parent as IHILElementHandler;
                }
            }
        }

        /// <summary>
        /// For a signal instance under an NM frame, replaces it by its direct Parent cast to
        /// IHILElementHandler; otherwise the handler is unchanged.
        /// </summary>
        private void SetToFrameOrSubFrameIfUnderNM(ref IHILElementHandler Element)
        {
            ISignalInstanceHandler signalInstance = Element as ISignalInstanceHandler;

            if (signalInstance != null && signalInstance.Frame.IsNM())
            {
                Element = Element.Parent as IHILElementHandler;
            }
        }

        /// <summary>
        /// Dispatches on the handler kind: a HIL frame removes its frame content from tasks, and
        /// any frame child removes its own part. Then the simulation or monitoring tree is
        /// resynchronized by the handler's IsSimulated flag, and the handler's own path is
        /// refreshed.
        /// </summary>
        public void RemoveElementHandlerFromTask(IHILElementHandler hilElementHandler)
        {

            HILFrameHandler HILFrameHandler = hilElementHandler as HILFrameHandler;

            if (HILFrameHandler != null)
            {
                RemoveFrameHandlerFromTask(HILFrameHandler);
                if (hilElementHandler.IsSimulated)
                    simulationDataStructure.RootElement.SynchronizeBranch();
                else
                    monitoringDataStructure.RootElement.SynchronizeBranch();
                HILFrameHandler.SynchronizePath();
            }
            else
            {
                IFrameChildHandler HILFrameChildHandler = hilElementHandler as IFrameChildHandler;
                if (HILFrameChildHandler != null)
                {
                    RemoveFrameChildHandlerFromTask(HILFrameChildHandler);
                    if (hilElementHandler.IsSimulated)
                        simulationDataStructure.RootElement.SynchronizeBranch();
                    else
                        monitoringDataStructure.RootElement.SynchronizeBranch();
                    (HILFrameChildHandler as ElementHandler).SynchronizePath();
                }
                else
                {
                    // Handlers that are neither HIL frames nor frame children are rejected rather
                    // than ignored.
                    throw new System.ArgumentException("Unknown element type", "hilElementHandler");
                }
            }

        }

        /// <summary>
        /// A childless frame is removed from the task its HIL port hangs under, if any, but only
        /// while the frame exists in the node data and reports being in a task. For a frame with
        /// children, each present, tasked signal is first removed from its own task. If the last
        /// signal's port is still tied to a task afterwards, all compatible untasked signals are
        /// assigned back to that task.
        /// </summary>
        private void RemoveFrameHandlerFromTask(HILFrameHandler frameHandler)
        {
            if (frameHandler.Children.Count == 0)
            {
                IElement existingTask = GetConnectedTask(frameHandler.HilPort);

                // A frame whose HIL port has no ApplicationTask parent is not in any task, so
                // there is nothing to remove.
                if (existingTask == null)
                    return;

                if (dataManager.GetdSPACENodeData().ContainsElement(frameHandler.Element.Id) && frameHandler.IsInTask())
                {
                    dataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter().RemoveFrameFromTask(existingTask.Id, frameHandler.Element.Id, frameHandler.HilPort.Id);
                }
            }
            else
            {
                // Requires at least one HIL signal instance below the frame, because the last
                // entry of this list is read further down.
                IList<HILSignalInstanceHandler> signalInstances = GetChildHandlers<HILSignalInstanceHandler>(frameHandler);
                foreach (HILSignalInstanceHandler signalInstance in signalInstances)
                {
                    if (dataManager.GetdSPACENodeData().ContainsElement(signalInstance.Element.Id) && signalInstance.IsInTask())
                    {
                        // Each signal is removed from the task found through its own HIL port, so
                        // signals of one frame may sit in different tasks.
                        dataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter().RemoveSignalFromTask(GetConnectedTask(signalInstance.HilPort).Id, signalInstance.Element.Id, signalInstance.HilPort.Id);
                    }
                }

                // Looked up after the removals above. For example, if that signal stayed in task T
                // because its check failed, every other compatible signal returns to T.
                IElement existingTask = GetConnectedTask(signalInstances[signalInstances.Count - 1].HilPort);

                if (existingTask != null)
                {
                    ElementHandler parent = frameHandler.Parent;

                    foreach (HILSignalInstanceHandler signalInstance in signalInstances)
                    {
                        if (dataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker().IsSignalWithTaskCompatible(signalInstance.Element.Id, existingTask.Id, signalInstance.HilPort.Id) && !signalInstance.IsInTask())
                        {
                            dataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter().AssignSignalToTask(existingTask.Id, signalInstance.Element.Id, signalInstance.HilPort.Id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Non-HIL children are ignored. When the frame must move as a whole (NM, simulated and
        /// sending, or effectively a single child), the entire frame is taken out of its task.
        /// Otherwise only the HIL signal instances below this child are removed from the tasks they
        /// are linked to.
        /// </summary>
        private void RemoveFrameChildHandlerFromTask(IFrameChildHandler frameChild)
        {
            IHILElementHandler hilElement = frameChild as IHILElementHandler;

            if (hilElement != null)
            {
                if (IsNMOrIsSimulatedAndSendingOrIsTheOnlyChildInFrame(frameChild))
                {
                    // The frame is passed through an as-cast, so RemoveFrameHandlerFromTask
                    // receives null when the frame is not a HILFrameHandler.
                    RemoveFrameHandlerFromTask(frameChild.Frame as HILFrameHandler);
                }
                else
                {
                    foreach (HILSignalInstanceHandler HILSignalInstanceHandler in GetChildHandlers<HILSignalInstanceHandler>(frameChild))
                    {
                        if (dataManager.GetdSPACENodeData().ContainsElement(HILSignalInstanceHandler.Element.Id) && HILSignalInstanceHandler.IsInTask())
                        {
                            dataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter().RemoveSignalFromTask(GetConnectedTask(HILSignalInstanceHandler.HilPort).Id, HILSignalInstanceHandler.Element.Id, HILSignalInstanceHandler.HilPort.Id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true for any child of an NM frame and for a simulated child of a non-incoming
        /// frame. In every other case it defers to IsTheOnlyChildInFrame. The direct cast relies on
        /// the caller having checked that the child is a HIL handler.
        /// </summary>
        private bool IsNMOrIsSimulatedAndSendingOrIsTheOnlyChildInFrame(IFrameChildHandler frameChild)
        {
            bool result = true;

            if (!frameChild.Frame.IsNM())
            {
                if (!((IHILElementHandler)frameChild).IsSimulated || frameChild.Frame.IsIncoming())
                {
                    result = IsTheOnlyChildInFrame(frameChild);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true only when the frame has exactly one child and that child is this one, or
        /// that single child has exactly one child of its own. The loop returns on its first
        /// element. For example, frame → one sub level → one signal gives true for the signal; a
        /// frame with two children gives false.
        /// </summary>
        private bool IsTheOnlyChildInFrame(IFrameChildHandler frameChild)
        {
            if (frameChild.Frame.Children.Count == 1)
            {
                foreach (IElementHandler child in frameChild.Frame.Children)
                {
                    if (child == frameChild)
                    {
                        return true;
                    }
                    else
                    {
                        return child.Children.Count == 1;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reference tasks and tasks the checker refuses are left untouched. Otherwise each frame
        /// below the task is removed from it, and the task is deleted only if no port remains
        /// connected. Each child is cast to HILFrameHandler by the foreach, so any other kind of
        /// child throws.
        /// </summary>
        public void RemoveTask(TaskHandler taskHandler)
        {
            if (taskHandler.Element.Type != EElementType.Reference &&
                dataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker().CanTaskBeRemoved(taskHandler.Element.Id))
            {
                // Iterating a snapshot keeps the loop independent of the live child collection
                // while frames are being removed.
                IList<IElementHandler> children = new List<IElementHandler>(taskHandler.Children);
                foreach (HILFrameHandler frameHandler in children)
                {
                    RemoveFrameHandlerFromTask(frameHandler);
                }

                // Frames that were skipped during removal keep their ports linked, and then the
                // task itself stays.
                if (!IsTaskConnectedWithFrame(taskHandler))
                    dataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter().RemoveTask(taskHandler.Element.Id);

                simulationDataStructure.RootElement.SynchronizeBranch();
                monitoringDataStructure.RootElement.SynchronizeBranch();
                taskHandler.SynchronizePath();
            }
        }

        /// <summary>
        /// Convenience overload that checks the task's underlying element.
        /// </summary>
        private bool IsTaskConnectedWithFrame(TaskHandler taskHandler)
        {
            return IsTaskConnectedWithFrame(taskHandler.Element);
        }

        /// <summary>
        /// An application task counts as connected when it has any PortProxy or PortMonitoring
        /// child. A communication group counts as connected when any of its application tasks is.
        /// Every other element type yields false.
        /// </summary>
        private bool IsTaskConnectedWithFrame(IElement taskElement)
        {
            if (taskElement.Type == EElementType.ApplicationTask)
            {
                IElement simulationHILPort = GetFirstElement(taskElement.GetChilds(EElementType.PortProxy));
                IElement monitoringHILPort = GetFirstElement(taskElement.GetChilds(EElementType.PortMonitoring));
                return simulationHILPort != null || monitoringHILPort != null;
            }
            else if (taskElement.Type == EElementType.CommunicationGroup)
            {
                IList<IElement> tasks = taskElement.GetChilds(EElementType.ApplicationTask);

                if (tasks != null)
                {
                    foreach (IElement task in tasks)
                    {
                        if (IsTaskConnectedWithFrame(task))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Creates an application task under the node and refreshes only the task tree; with no
        /// node id nothing is created but the tree is still resynchronized.
        /// </summary>
        public void CreateApplicationTask(string name)
        {
            CreateTask(ETaskType.TT_APPLICATIONTASK, name);
            taskDataStructure.RootElement.SynchronizeBranch();
        }

        /// <summary>
        /// Same as application task creation, with the dynamic communication task type.
        /// </summary>
        public void CreateDynamicCommunicationTask(string name)
        {
            CreateTask(ETaskType.TT_DYNAMICCOMMUNICATIONTASK, name);
            taskDataStructure.RootElement.SynchronizeBranch();
        }

        /// <summary>
        /// Same as application task creation, with the static communication task type.
        /// </summary>
        public void CreateStaticCommunicationTask(string name)
        {
            CreateTask(ETaskType.TT_STATICCOMMUNICATIONTASK, name);
            taskDataStructure.RootElement.SynchronizeBranch();
        }

        /// <summary>
        /// Leaves task creation and assignment entirely to the configuration wizard for the current
        /// node, then refreshes the simulation, monitoring and task trees. Without a node id
        /// nothing happens at all.
        /// </summary>
        public void AutomaticallyCreateAndConfigureTasks()
        {
            string id = GetdSPACENodeId();

            if (id != null)
            {
                dataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationWizard().AutomaticallyCreateAndConfigureTasks(id);

                simulationDataStructure.RootElement.SynchronizeBranch();
                monitoringDataStructure.RootElement.SynchronizeBranch();
                taskDataStructure.RootElement.SynchronizeBranch();
            }
        }

        /// <summary>
        /// Creates the task through the supporter. When a task comes back, the timing and name
        /// checks are run on it; their boolean results are not used here.
        /// </summary>
        private void CreateTask(ETaskType TaskType, string name)
        {
            string id = GetdSPACENodeId();

            if (id != null)
            {
                IElement task = dataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter().CreateTask(id, TaskType, name);

                if (task != null)
                {
                    dataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker().IsTaskTimingValid(task.Id);
                    dataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker().IsTaskNameValid(task.Id);
                }
            }
        }

        /// <summary>
        /// Walks every received frame port of the given ECUs. Each signal of such a frame, or the
        /// frame itself when it has no signals, is assigned to simulation when its first ECU port
        /// belongs to an ECU outside the given set and the checker allows it. The node id is passed
        /// on as returned, even if null.
        /// </summary>
        public void ConfigureCorrespondedSystem(IList<ECUHandler> ECUHandlers)
        {
            IList<IElement> ECUElements = GetECUElements(ECUHandlers);
            IElement ECU;
            string id = GetdSPACENodeId();

            foreach (IElement Frame in GetAllReceivingFrames(ECUElements))
            {
                IList<IElement> Signals = Frame.GetChilds(EElementType.Signal);
                if (Signals != null && Signals.Count > 0)
                {
                    foreach (var Signal in Signals)
                    {
                        // The variable named ECU holds the signal's first ECU port; its owning ECU
                        // is that port's first ECU parent, which is compared with the given set.
                        ECU = GetFirstElement(Signal.GetParents(EElementType.ECUPort));
                        if (ECU != null && !ECUElements.Contains(GetFirstElement(ECU.GetParents(EElementType.ECU))) && dataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker().CanSignalBeSimulated(id, Signal.Id, ECU.Id))
                        {
                            dataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter().AssignSignalToSimulation(id, Signal.Id, ECU.Id);
                        }
                    }
                }
                else
                {
                    ECU = GetFirstElement(Frame.GetParents(EElementType.ECUPort));
                    if (ECU != null && !ECUElements.Contains(GetFirstElement(ECU.GetParents(EElementType.ECU))) && dataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker().CanFrameBeSimulated(id, Frame.Id, ECU.Id))
                    {
                        dataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter().AssignFrameToSimulation(id, Frame.Id, ECU.Id);
                    }
                }
            }

            fibexDataStructure.RootElement.SynchronizeBranch();
            simulationDataStructure.RootElement.SynchronizeBranch();
            monitoringDataStructure.RootElement.SynchronizeBranch();
        }

        /// <summary>
        /// Collects the handlers' elements without duplicates, keeping first-seen order: handlers
        /// for A, B, A give [A, B].
        /// </summary>
        private IList<IElement> GetECUElements(IList<ECUHandler> ecuHandlers)
        {
            IList<IElement> result = new List<IElement>();

            foreach (ECUHandler ecuHandler in ecuHandlers)
            {
                if (!result.Contains(ecuHandler.Element))
                {
                    result.Add(ecuHandler.Element);
                }
            }

            return result;
        }

        /// <summary>
        /// Lazily yields every ReceivedFramePort child of every Connector child of each ECU, in
        /// list order; null child lists are skipped. Being an iterator, it runs while the caller
        /// loops, between the caller's assignments.
        /// </summary>
        private IEnumerable<IElement> GetAllReceivingFrames(IList<IElement> ecus)
        {
            IElement ecu;
            ICollection<IElement> ecuPorts;
            IElement ecuPort;
            ICollection<IElement> receivingFrameElements;
            IElement receivingFrameElement;
            foreach (IElement ecu_loopVariable in ecus)
            {
                ecu = ecu_loopVariable;
                ecuPorts = ecu.GetChilds(EElementType.Connector);
                if (ecuPorts != null)
                {
                    foreach (IElement ecuPort_loopVariable in ecuPorts)
                    {
                        ecuPort = ecuPort_loopVariable;
                        receivingFrameElements = ecuPort.GetChilds(EElementType.ReceivedFramePort);
                        if (receivingFrameElements != null)
                        {
                            foreach (IElement receivingFrameElement_loopVariable in receivingFrameElements)
                            {
                                receivingFrameElement = receivingFrameElement_loopVariable;
                                yield return receivingFrameElement;
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Returns the first element, or null for a null or empty list.
        /// </summary>
        private IElement GetFirstElement(IList<IElement> Elements)
        {
            if (Elements != null && Elements.Count > 0)
            {
                return Elements[0];
            }

            return null;
        }

        /// <summary>
        /// Reads the file as a FIBEX network and refreshes the data manager, then tries to find
        /// working hardware. On success only the FIBEX tree is resynchronized. On failure the data
        /// structure is cleared, an error naming the file is sent and false is returned. An
        /// ApplicationException (or subclass) during import also ends in false, with no message;
        /// other exceptions propagate.
        /// </summary>
        public bool ImportFIBEXFile(string FileName)
        {
            try
            {
                dataManager.GetECUNetworkFileReader().ImportECUNetwork(
                    FileName,
                    "FIBEX"
                );
                dataManager.RefreshAfterECUNetworkRead();

                if (SearchAndSetFirstCompatibleHardware())
                {
                    fibexDataStructure.RootElement.SynchronizeBranch();
                    return true;
                }
                else
                {
                    ((IProjectComponent)dataManager).ClearDataStructure();
                    SendMessage(MessageIDList.FibexNotImported, MessagePriority.Error, new object[] { FileName });
                }
            }
            catch (System.ApplicationException)
            {
            }

            return false;
        }

        /// <summary>
        /// Tries every supported processor board, then each of its IO boards, then each controller
        /// module, in the order the supporter returns them, and stops at the first combination
        /// SetHardwareConfiguration accepts. Each rejected combination sends its own warning on the
        /// way.
        /// </summary>
        private bool SearchAndSetFirstCompatibleHardware()
        {
            torneTec.FlexRayMM.DataManager.Interfaces.IdSPACENodeConfigurationSupporter configSupporter = dataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter();

            foreach (ESupportedBoardType pBoardType in configSupporter.GetSupportedProcessorBoards())
            {
                foreach (ESupportedIOBoardType ioBoardType in configSupporter.GetSupportedIOBoards(pBoardType))
                {
                    foreach (ESupportedCCType ccType in configSupporter.GetSupportedCCs(pBoardType, ioBoardType))
                    {
                        if (SetHardwareConfiguration(pBoardType, ioBoardType, ccType))
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Any compatibility level other than incompatible is accepted, and a lesserFit result is
        /// passed on as a flag to SetHardwareType. The task tree refreshes only its children, while
        /// the other two refresh whole branches. An incompatible combination sends a warning
        /// listing the three enum names and returns false. Without a node id it returns false
        /// silently.
        /// </summary>
        public bool SetHardwareConfiguration(ESupportedBoardType processorBoardType, ESupportedIOBoardType ioBoardType, ESupportedCCType controllerModule)
        {
            string id = GetdSPACENodeId();

            if (id != null)
            {
                torneTec.FlexRayMM.DataManager.Interfaces.IdSPACENodeConfigurationSupporter configSupporter = dataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter();
                EBoardTypeCompatibilityLevel compatibilityLevel = configSupporter.CheckConfigurationAgainstHardware(id, processorBoardType, ioBoardType, controllerModule);

                if (compatibilityLevel != EBoardTypeCompatibilityLevel.incompatible)
                {
                    configSupporter.SetHardwareType(id, processorBoardType, ioBoardType, controllerModule, compatibilityLevel == EBoardTypeCompatibilityLevel.lesserFit);

                    simulationDataStructure.RootElement.SynchronizeBranch();
                    monitoringDataStructure.RootElement.SynchronizeBranch();
                    taskDataStructure.RootElement.SynchronizeChildren();

                    return true;
                }
                else
                {
                    SendMessage(
                        MessageIDList.NoFitBoardHardware,
                        MessagePriority.Warning,
                        new object[] { BusinessComponent.EnumToString(processorBoardType), BusinessComponent.EnumToString(ioBoardType), BusinessComponent.EnumToString(controllerModule) }
                    );

                }
            }

            return false;
        }

        /// <summary>
        /// Forwards to the injected callback with this object as the sender.
        /// </summary>
        private void SendMessage(MessageIDList messageId, MessagePriority priority, params object[] parameters)
        {
            sendMessage(messageId, priority, this, parameters);
        }

        /// <summary>
        /// Returns the first ApplicationTask parent of the given HIL port, or null when the port is
        /// in no task.
        /// </summary>
        private static IElement GetConnectedTask(IElement hilPort)
        {
            IList<IElement> tasks = hilPort.GetParents(EElementType.ApplicationTask);

            if (tasks != null && tasks.Count > 0)
            {
                return tasks[0];
            }

            return null;
        }

        /// <summary>
        /// Reuses the cached id while the node data still contains it; otherwise the first ECU
        /// element in the node data becomes the cached node. It returns null when there is none,
        /// leaving the old cached value to be checked again next time. The local name here shadows
        /// the wrapper field and refers to the node data.
        /// </summary>
        private string GetdSPACENodeId()
        {
            IDataStructure simulationDataStructure = dataManager.GetdSPACENodeData();

            if (torneTecNodeId != null && simulationDataStructure.ContainsElement(torneTecNodeId))
            {
                return torneTecNodeId;
            }

            IList<IElement> torneTecNodes = simulationDataStructure.GetElements(EElementType.ECU);

            if (torneTecNodes != null && torneTecNodes.Count > 0)
            {
                torneTecNodeId = torneTecNodes[0].Id;
                return torneTecNodeId;
            }

            return null;
        }

        /// <summary>
        /// Depth-first search that stops at the first handler of type T on each path and does not
        /// descend below it. For a frame with signals, T = FrameHandler yields just the frame,
        /// while T = SignalInstanceHandler yields all signal instances under it. Returns an empty
        /// list when nothing matches.
        /// </summary>
        internal static IList<T> GetChildHandlers<T>(IElementHandler EHandler) where T : class, IElementHandler
        {
            List<T> result = new List<T>();

            T handler = EHandler as T;

            if (handler != null)
            {
                result.Add(handler);
            }

            else
            {
                foreach (IElementHandler childHandler in EHandler.Children)
                {
                    result.AddRange(GetChildHandlers<T>(childHandler));
                }
            }

            return result;
        }

        #endregion Methods

        #region Fields

        /// <summary>
        /// Source of the node manager, consistency checker, configuration supporter and node data
        /// used by every operation.
        /// </summary>
        torneTec.FlexRayMM.DataManager.Interfaces.IDataManager dataManager;
        /// <summary>
        /// Cached node id filled by GetdSPACENodeId; null until an ECU element is found.
        /// </summary>
        private string torneTecNodeId;
        IDataStructureWrapper fibexDataStructure;
        IDataStructureWrapper monitoringDataStructure;
        IDataStructureWrapper simulationDataStructure;
        IDataStructureWrapper taskDataStructure;

        /// <summary>
        /// Callback used by SendMessage to report errors and warnings to the GUI.
        /// </summary>
        private SendMessage sendMessage;

        #endregion Fields

        /// <summary>
        /// Common signature of the checker methods (node, element, port), so simulation or
        /// monitoring checks can be chosen at runtime.
        /// </summary>
        private delegate bool CheckFunction(string nodeId, string elementId, string portId);
        /// <summary>
        /// Common signature of the supporter's assign and remove methods, so either can be chosen
        /// at runtime.
        /// </summary>
        private delegate void DoMedthod(string nodeId, string elementId, string portId);
    }
}
