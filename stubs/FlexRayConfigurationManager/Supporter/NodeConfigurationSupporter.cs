// Stand-in for the test-node configuration of the product's FlexRay configuration manager: assigns
// K-matrix frames and signal instances to simulation or monitoring (one bus-configuration port per
// element and K-matrix port, with the frame, LPDU, signal and signal instance referring to the
// K-matrix objects), removes them, creates and removes tasks, puts elements into tasks and creates
// tasks automatically, all on the in-memory stores.
using System;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

namespace torneTec.FlexRayMM.FlexRayConfigurationManager.Supporter
{
    /// <summary>Configuration supporter, task wizard and consistency checker of the test node.</summary>
    public partial class NodeConfigurationSupporter : IdSPACENodeConfigurationSupporter, IdSPACENodeConfigurationWizard, IdSPACENodeConsistencyChecker
    {
        /// <summary>Execution time model of a communication task: a base part and a part per element (microseconds).</summary>
        private const double BaseWcet = 2, PortWcet = 1;

        private static readonly string[] ComCodeNames = { "EntryCode", "ExitCode" };

        public NodeConfigurationSupporter(DataStore kMatrix, DataStore busCfg, ParameterAccess parameterAccess)
        {
            K = kMatrix;
            B = busCfg;
            P = parameterAccess;
        }

        private DataStore K { get; }
        private DataStore B { get; }
        private ParameterAccess P { get; }

        /// <summary>Gives each test node without one its synchronisation task (called once the node is made).</summary>
        public void InitializeNode()
        {
            foreach (DataObject node in B.OfKind("ECU").Where(n => !L(n, "IsParentOfBusCfgGroundStateTask").Any()).ToList())
            {
                DataStore.Link(node, NewTask("GroundStateTask", "Synchronization"));
            }
        }

        #region simulation and monitoring

        public void AssignFrameToSimulation(string nodeId, string frameId, string portId) => Assign(nodeId, frameId, portId, true, false);
        public void AssignSignalToSimulation(string nodeId, string signalInstanceId, string portId) => Assign(nodeId, signalInstanceId, portId, true, true);
        public void AssignFrameToMonitoring(string nodeId, string frameId, string portId) => Assign(nodeId, frameId, portId, false, false);
        public void AssignSignalToMonitoring(string nodeId, string signalInstanceId, string portId) => Assign(nodeId, signalInstanceId, portId, false, true);
        public void RemoveFrameFromSimulation(string nodeId, string hilFrameId, string portId) => Remove(nodeId, hilFrameId, portId, true);
        public void RemoveSignalFromSimulation(string nodeId, string hilSignalInstanceId, string portId) => Remove(nodeId, hilSignalInstanceId, portId, true);
        public void RemoveFrameFromMonitoring(string nodeId, string hilFrameId, string portId) => Remove(nodeId, hilFrameId, portId, false);
        public void RemoveSignalFromMonitoring(string nodeId, string hilSignalInstanceId, string portId) => Remove(nodeId, hilSignalInstanceId, portId, false);

        /// <summary>Gives the K-matrix frame or signal instance its own port of the node for the K-matrix port.</summary>
        private void Assign(string nodeId, string elementId, string kmPortId, bool simulated, bool signal)
        {
            DataObject node = Node(nodeId), kmPort = K.Find(kmPortId), element = K.Find(elementId);
            DataObject kmFrame = signal ? L1(element, "IsChildOfKMatrixFrame") : element;
            if (node == null || kmPort == null || kmFrame == null) return;
            DataObject frame = B.Find(BusId(kmFrame, kmPort));
            if (frame == null)
            {
                frame = B.Create("Frame", BusId(kmFrame, kmPort), kmFrame.ShortName);
                DataStore.Ref(frame, "ECUFrameRef", kmFrame);
                // A sender's key slot frame stays a key slot (startup and sync, or sync only) in the configuration.
                frame.Set("FlexRayKeyFrameType", kmFrame.Get<bool>("IsStartUpFrame") ? EFlexRayKeySlotType.StartupSyncFrame : kmFrame.Get<bool>("IsSyncFrame") ? EFlexRayKeySlotType.KeySlot : EFlexRayKeySlotType.NoKeySlot);
                DataStore.Link(B.Create("LPDU", null, kmFrame.ShortName), frame);
            }
            DataObject port = B.Create(kmPort.Is("KMatrix.InPort") ? "InPort" : "OutPort", null, element.ShortName);
            port.Set("IsSimulated", simulated);
            port.Set("IsMonitored", !simulated);
            port.Set("ECUPortId", kmPort.Id);
            DataStore.Link(node, port);
            DataStore.Link(port, kmPort);
            DataStore.Link(port, frame);
            DataObject channel = L1(Channel(kmPort), "ECUChannelRefOf"), kmEcu = L1(kmPort, "IsChildOfKMatrixECU");
            if (channel != null) DataStore.Link(channel, port);
            if (kmEcu != null)
            {
                port.Set("ECUId", kmEcu.Id);
                DataStore.Ref(port, "ECURef", kmEcu);
                DataObject membership = B.OfKind("ECUMembership").FirstOrDefault(m => m.Get<string>("EcuID") == kmEcu.Id);
                if (membership != null) DataStore.Link(membership, port);
            }
            if (signal) DataStore.Link(port, SignalInstance(element, kmPort, frame));
            // Ports of the same ECU, state and direction that hold the same element on the other channel are related.
            string relation = port.Is("BusCfg.InPort") ? "RelatedHILInPortOnTheSecondChannel" : "RelatedHILOutPortOnTheSecondChannel";
            foreach (DataObject other in B.OfKind(port.Kind).Where(p => p != port && p.Get<bool>("IsSimulated") == simulated && p.Get<string>("ECUId") == kmEcu?.Id
                && L1(p, "IsChildOfBusCfgChannel") != channel && KMatrixElement(p) == element).ToList())
            {
                DataStore.Ref(port, relation, other);
                DataStore.Ref(other, relation, port);
            }
        }

        private DataObject SignalInstance(DataObject kmSignalInstance, DataObject kmPort, DataObject frame)
        {
            DataObject instance = B.Find(BusId(kmSignalInstance, kmPort));
            if (instance != null) return instance;
            instance = B.Create("SignalInstance", BusId(kmSignalInstance, kmPort), kmSignalInstance.ShortName);
            DataStore.Ref(instance, "ECUSignalInstanceRef", kmSignalInstance);
            DataStore.Link(frame, instance);
            DataObject kmSignal = L1(kmSignalInstance, "IsChildOfKMatrixSignal");
            if (kmSignal != null)
            {
                DataObject signal = B.Find(kmSignal.Id);
                if (signal == null)
                {
                    signal = B.Create("Signal", kmSignal.Id, kmSignal.ShortName);
                    DataStore.Ref(signal, "ECUSignalRef", kmSignal);
                }
                DataStore.Link(signal, instance);
            }
            return instance;
        }

        /// <summary>Removes the ports of the node that hold the bus element for the K-matrix port in the given state.</summary>
        private void Remove(string nodeId, string busElementId, string kmPortId, bool simulated)
        {
            DataObject element = B.Find(busElementId);
            if (Node(nodeId) == null || element == null) return;
            foreach (DataObject port in PortsOf(element, kmPortId).Where(p => p.Get<bool>("IsSimulated") == simulated).ToList())
            {
                List<DataObject> held = L(port, "IsParentOfBusCfgSignalInstance").Concat(L(port, "IsParentOfBusCfgFrame")).ToList();
                List<DataObject> tasks = L(port, "IsChildOfBusCfgCommunicationTask").ToList();
                foreach (DataObject portMembership in B.OfKind("PortMembership").Where(m => m.Get<string>("HilPortID") == port.Id).ToList()) B.Remove(portMembership);
                B.Remove(port);
                // Elements no port holds any more go, with their LPDU or signal when that has nothing else.
                foreach (DataObject e in held.Where(e => !L(e, "IsChildOfBusCfgAbstractPort").Any()))
                {
                    List<DataObject> parents = L(e, "IsChildOfBusCfgLPDU").Concat(L(e, "IsChildOfBusCfgSignal")).ToList();
                    B.Remove(e);
                    foreach (DataObject parent in parents.Where(p => !p.Children.Any())) B.Remove(parent);
                }
                tasks.ForEach(t => RecalculateWCET((L1(t, "IsChildOfBusCfgApplicationTask") ?? t).Id));
            }
        }

        #endregion

        #region tasks

        public IObjectBase CreateTask(string nodeId, ETaskType taskType, string name)
        {
            DataObject node = Node(nodeId);
            if (node == null) return null;
            DataObject task;
            if (taskType == ETaskType.ApplicationTask)
            {
                task = NewTask("ApplicationTask", name);
                task.Set("FunctionWCET", 0u);
                task.Set("OffsetsVector", new List<uint>());
                for (int i = 0; i < ComCodeNames.Length; i++)
                {
                    DataObject code = NewTask("CommunicationTask", ComCodeNames[i]);
                    code.Set("TaskType", i == 0 ? ECommunciationTaskType.DAPSctStat1 : ECommunciationTaskType.DAPSctStat2);
                    DataStore.Link(node, code);
                    DataStore.Link(task, code);
                }
            }
            else
            {
                task = NewTask("CommunicationTask", name);
                task.Set("TaskType", taskType == ETaskType.StaticCommunicationTask ? ECommunciationTaskType.DAPSctStat1 : ECommunciationTaskType.CommunicationTaskTypeDynChannelAB);
            }
            DataStore.Link(node, task);
            RecalculateWCET(task.Id);
            return task;
        }

        private DataObject NewTask(string kind, string name)
        {
            DataObject task = B.Create(kind, null, name);
            task.Set("BaseCycle", 0);
            task.Set("CycleRepetition", 1);
            task.Set("Offset", 0u);
            task.Set("WCET", 0u);
            task.Set("WCETAdjustmentFactor", 1.0);
            return task;
        }

        public void RemoveTask(string taskId)
        {
            DataObject task = Task(taskId);
            if (task == null) return;
            foreach (DataObject code in L(task, "IsParentOfBusCfgCommunicationTask").ToList()) B.Remove(code);
            B.Remove(task);
        }

        public void AssignFrameToTask(string taskId, string hilFrameId, string hilPortId) => AssignToTask(taskId, hilPortId);
        public void AssignSignalToTask(string taskId, string hilSignalInstanceId, string hilPortId) => AssignToTask(taskId, hilPortId);
        public void RemoveFrameFromTask(string taskId, string hilFrameId, string hilPortId) => RemoveFromTask(taskId, hilPortId);
        public void RemoveSignalFromTask(string taskId, string hilSignalInstanceId, string hilPortId) => RemoveFromTask(taskId, hilPortId);

        /// <summary>Puts the port into the communication task (of an application task: its entry code for in ports, else its exit code).</summary>
        private void AssignToTask(string taskId, string hilPortId)
        {
            DataObject task = Task(taskId), port = B.Find(hilPortId);
            if (task == null || port == null || task.Is("BusCfg.GroundStateTask")) return;
            DataObject comTask = task.Is("BusCfg.ApplicationTask")
                ? L(task, "IsParentOfBusCfgCommunicationTask").FirstOrDefault(c => c.ShortName == ComCodeNames[port.Is("BusCfg.InPort") ? 0 : 1])
                : task;
            if (comTask == null) return;
            foreach (DataObject old in L(port, "IsChildOfBusCfgCommunicationTask").ToList()) DataStore.Unlink(old, port);
            DataStore.Link(comTask, port);
            RecalculateWCET(taskId);
        }

        private void RemoveFromTask(string taskId, string hilPortId)
        {
            DataObject task = Task(taskId), port = B.Find(hilPortId);
            if (task == null || port == null) return;
            foreach (DataObject comTask in L(task, "IsParentOfBusCfgCommunicationTask").Concat(new[] { task })) DataStore.Unlink(comTask, port);
            RecalculateWCET(taskId);
        }

        /// <summary>
        /// WCET of a communication task: the adjustment factor times the base and element parts; of an
        /// application task: its function WCET times the factor plus the WCETs of its entry and exit codes, which
        /// are set in the property grid.
        /// </summary>
        public void RecalculateWCET(string taskId)
        {
            DataObject task = Task(taskId);
            if (task == null) return;
            double factor = task.Get<double?>("WCETAdjustmentFactor") ?? 1;
            uint wcet;
            if (task.Is("BusCfg.ApplicationTask"))
            {
                wcet = (uint)Math.Ceiling(factor * task.Get<uint>("FunctionWCET")) + (uint)L(task, "IsParentOfBusCfgCommunicationTask").Sum(c => c.Get<uint>("WCET"));
            }
            else
            {
                wcet = (uint)Math.Ceiling(factor * (BaseWcet + PortWcet * L(task, "IsParentOfBusCfgAbstractPort").Count()));
            }
            task.Set("WCET", wcet);
        }

        /// <summary>
        /// Puts every port of the node that is in no task into a communication task of its timing:
        /// static frames by base cycle and repetition, dynamic frames also by channel. Tasks of that
        /// name that already exist are used when their timing fits.
        /// </summary>
        public void AutomaticallyCreateAndConfigureTasks(string nodeId)
        {
            DataObject node = Node(nodeId);
            if (node == null) return;
            uint offset = B.OfKind("ProjectSettings").FirstOrDefault()?.Get<uint>("AutomaticComDeliverTaskOffsetShift") ?? 0;
            foreach (DataObject port in L(node, "IsParentOfBusCfgAbstractPort").Where(p => !L(p, "IsChildOfBusCfgCommunicationTask").Any()).ToList())
            {
                DataObject frame = L1(port, "IsParentOfBusCfgFrame"), kmFrame = L1(frame, "ECUFrameRef"), kmChannel = Channel(L1(port, "IsParentOfKMatrixAbstractPort"));
                if (kmFrame == null) continue;
                bool dynamic = IsDynamic(kmFrame, kmChannel);
                int baseCycle = kmFrame.Get<int>("BaseCycle"), repetition = Math.Max(1, kmFrame.Get<int>("CycleRepetition"));
                string letter = Letter(kmChannel) == "B" ? "B" : "A";
                string name = string.Format("Com{0}_BC{1}_CR{2}", dynamic ? "Dyn" + letter : "Static", baseCycle, repetition);
                DataObject task = TopTasks(node).FirstOrDefault(t => t.ShortName == name);
                if (task == null)
                {
                    task = (DataObject)CreateTask(nodeId, dynamic ? ETaskType.DynamicCommunicationTask : ETaskType.StaticCommunicationTask, name);
                    if (dynamic) task.Set("TaskType", letter == "B" ? ECommunciationTaskType.CommunicationTaskTypeDynChannelB : ECommunciationTaskType.CommunicationTaskTypeDynChannelA);
                    task.Set("BaseCycle", baseCycle % repetition);
                    task.Set("CycleRepetition", repetition);
                    task.Set("Offset", offset);
                }
                if (FitsTask(frame, task, port)) AssignToTask(task.Id, port.Id);
            }
        }

        #endregion

        #region settings

        public bool IsCodeGenerationPossible
        {
            get { return B.OfKind("ECU").Take(1).SelectMany(n => L(n, "IsParentOfBusCfgCommunicationTask")).Any(t => L(t, "IsParentOfBusCfgAbstractPort").Any()); }
        }

        public void SetMultipleBusses(bool enable, uint configurationId)
        {
            DataObject settings = B.OfKind("ProjectSettings").FirstOrDefault();
            P.SetParameter(settings, new DataAccessor<bool>("PreparedForMultipleBussesOnCN"), enable);
            P.SetParameter(settings, new DataAccessor<uint>("ConfigurationId"), configurationId);
        }

        public void SetAutomaticComDeliverTaskOffsetShift(uint offsetShift)
        {
            P.SetParameter(B.OfKind("ProjectSettings").FirstOrDefault(), new DataAccessor<uint>("AutomaticComDeliverTaskOffsetShift"), offsetShift);
        }

        /// <summary>The switch codes of the frame's sub-frames sent event controlled and cyclically.</summary>
        public void GetMuxPDUSwitchCodes(string hilFrameId, out IList<uint> switchCodesEvent, out IList<uint> switchCodesCyclic)
        {
            DataObject kmFrame = L1(B.Find(hilFrameId), "ECUFrameRef");
            List<DataObject> subFrames = L(kmFrame, "IsParentOfKMatrixSubFrame")
                .Concat(L(kmFrame, "IsParentOfKMatrixFrameMultiplexer").SelectMany(m => L(m, "IsParentOfKMatrixSubFrame")))
                .Concat(L(kmFrame, "IsParentOfKMatrixSignalInstance").SelectMany(s => L(s, "IsChildOfKMatrixSubFrame")))
                .Where(s => s.Get("SwitchCode") != null).Distinct().ToList();
            Func<string, IList<uint>> codes = timing => subFrames.Where(s => (s.Get(timing) ?? s.Get(timing + "Ch2")) != null)
                .Select(s => s.Get<uint>("SwitchCode")).Distinct().OrderBy(c => c).ToList();
            switchCodesEvent = codes("DebounceTimeRange");
            switchCodesCyclic = codes("RepeatingTimeRange");
        }

        #endregion
    }
}
