// Stand-in for the consistency checks of the product's FlexRay configuration manager: whether a
// K-matrix frame or signal instance can be simulated or monitored by the test node, whether an element
// fits a task, and whether a task's name and timing are valid, judged on the in-memory stores.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

namespace torneTec.FlexRayMM.FlexRayConfigurationManager.Supporter
{
    public partial class NodeConfigurationSupporter
    {
        public bool CanFrameBeSimulated(string nodeId, string frameId, string portId) => CanAssign(nodeId, frameId, portId, true, false);
        public bool CanSignalBeSimulated(string nodeId, string signalInstanceId, string portId) => CanAssign(nodeId, signalInstanceId, portId, true, true);
        public bool CanFrameBeMonitored(string nodeId, string frameId, string portId) => CanAssign(nodeId, frameId, portId, false, false);
        public bool CanSignalBeMonitored(string nodeId, string signalInstanceId, string portId) => CanAssign(nodeId, signalInstanceId, portId, false, true);

        /// <summary>
        /// The element must pass through the K-matrix port (its frame is one of the port's frames) and
        /// not be assigned through that port yet; the node can't both send a frame and monitor it.
        /// </summary>
        private bool CanAssign(string nodeId, string elementId, string kmPortId, bool simulate, bool signal)
        {
            DataObject kmPort = K.Find(kmPortId), element = K.Find(elementId);
            DataObject kmFrame = signal ? L1(element, "IsChildOfKMatrixFrame") : element;
            if (Node(nodeId) == null || kmPort == null || kmFrame == null || !L(kmPort, "IsParentOfKMatrixFrame").Contains(kmFrame)) return false;
            if (PortsOf(B.Find(BusId(element, kmPort)), kmPortId).Any()) return false;
            IEnumerable<DataObject> holders = L(B.Find(BusId(kmFrame, kmPort)), "IsChildOfBusCfgAbstractPort");
            return simulate
                ? !(kmPort.Is("KMatrix.OutPort") && holders.Any(p => !p.Get<bool>("IsSimulated")))
                : !holders.Any(p => p.Is("BusCfg.OutPort") && p.Get<bool>("IsSimulated"));
        }

        public bool IsFrameWithTaskCompatible(string hilFrameId, string taskId, string hilPortId) => FitsTask(B.Find(hilFrameId), Task(taskId), B.Find(hilPortId));

        public bool IsSignalWithTaskCompatible(string hilSignalInstanceId, string taskId, string hilPortId) =>
            FitsTask(L1(B.Find(hilSignalInstanceId), "IsChildOfBusCfgFrame"), Task(taskId), B.Find(hilPortId));

        /// <summary>
        /// The task must run in every cycle the frame is sent in; a static communication task takes only
        /// static frames, a dynamic one only dynamic frames of its channel; the synchronisation task none.
        /// </summary>
        private bool FitsTask(DataObject frame, DataObject task, DataObject port)
        {
            DataObject kmFrame = L1(frame, "ECUFrameRef"), kmChannel = Channel(L1(port, "IsParentOfKMatrixAbstractPort"));
            if (kmFrame == null || task == null || task.Is("BusCfg.GroundStateTask") || !L(port, "IsParentOfBusCfgFrame").Contains(frame)) return false;
            if (task.Is("BusCfg.CommunicationTask"))
            {
                ECommunciationTaskType type = task.Get<ECommunciationTaskType>("TaskType");
                bool dynamicTask = type == ECommunciationTaskType.CommunicationTaskTypeDynChannelA || type == ECommunciationTaskType.CommunicationTaskTypeDynChannelB
                    || type == ECommunciationTaskType.CommunicationTaskTypeDynChannelAB;
                if (dynamicTask != IsDynamic(kmFrame, kmChannel)) return false;
                if (TwoChannels(kmChannel) && (type == ECommunciationTaskType.CommunicationTaskTypeDynChannelA && Letter(kmChannel) != "A"
                    || type == ECommunciationTaskType.CommunicationTaskTypeDynChannelB && Letter(kmChannel) != "B")) return false;
            }
            int repetition = System.Math.Max(1, task.Get<int>("CycleRepetition")), frameRepetition = System.Math.Max(1, kmFrame.Get<int>("CycleRepetition"));
            return frameRepetition % repetition == 0 && kmFrame.Get<int>("BaseCycle") % repetition == task.Get<int>("BaseCycle");
        }

        /// <summary>Every task but the synchronisation task and the entry and exit codes of application tasks.</summary>
        public bool CanTaskBeRemoved(string taskId)
        {
            DataObject task = Task(taskId);
            return task != null && !task.Is("BusCfg.GroundStateTask") && !L(task, "IsChildOfBusCfgApplicationTask").Any();
        }

        /// <summary>
        /// Base cycle below the repetition, repetition a power of two up to 64, every element already in
        /// the task (or its entry and exit codes) still fitting it, and the task (from each of its offsets)
        /// done within the cluster's cycle.
        /// </summary>
        public bool IsTaskTimingValid(string taskId)
        {
            DataObject task = Task(taskId);
            if (task == null) return false;
            int baseCycle = task.Get<int>("BaseCycle"), repetition = task.Get<int>("CycleRepetition");
            if (repetition < 1 || repetition > 64 || (repetition & (repetition - 1)) != 0 || baseCycle < 0 || baseCycle >= repetition) return false;
            if (!L(task, "IsParentOfBusCfgCommunicationTask").Concat(new[] { task }).SelectMany(t => L(t, "IsParentOfBusCfgAbstractPort"))
                .All(p => FitsTask(L1(p, "IsParentOfBusCfgFrame"), task, p))) return false;
            double cycle = K.OfKind("Cluster").FirstOrDefault()?.Get<double>("GdCycle") ?? 0;
            IEnumerable<uint> offsets = new[] { task.Get<uint>("Offset") }.Concat(task.Get("OffsetsVector") as IEnumerable<uint> ?? new uint[0]);
            return cycle <= 0 || offsets.All(o => o + task.Get<uint>("WCET") <= cycle);
        }

        /// <summary>A C identifier that no other task of the node (apart from entry and exit codes) has.</summary>
        public bool IsTaskNameValid(string taskId)
        {
            DataObject task = Task(taskId);
            string name = task?.ShortName;
            return name != null && Regex.IsMatch(name, "^[A-Za-z_][A-Za-z0-9_]*$")
                && !L(task, "IsChildOfBusCfgECU").SelectMany(TopTasks).Any(t => t != task && t.ShortName == name);
        }

        #region lookups

        private DataObject Node(string nodeId) => B.Find(nodeId) is DataObject node && node.Is("BusCfg.ECU") ? node : null;

        private DataObject Task(string taskId) => B.Find(taskId) is DataObject task && task.Is("BusCfg.AbstractTask") ? task : null;

        /// <summary>The node's tasks that are not entry or exit codes of an application task.</summary>
        private static IEnumerable<DataObject> TopTasks(DataObject node) =>
            L(node, "IsParentOfBusCfgAbstractTask").Where(t => !L(t, "IsChildOfBusCfgApplicationTask").Any());

        private static IEnumerable<DataObject> L(DataObject o, string relation) => o == null ? Enumerable.Empty<DataObject>() : o.Linked(relation).Cast<DataObject>();

        private static DataObject L1(DataObject o, string relation) => L(o, relation).FirstOrDefault();

        /// <summary>The ports of the node holding the bus element (frame or signal instance) for the K-matrix port.</summary>
        private static IEnumerable<DataObject> PortsOf(DataObject busElement, string kmPortId) =>
            L(busElement, "IsChildOfBusCfgAbstractPort").Where(p => p.Get<string>("ECUPortId") == kmPortId);

        /// <summary>The K-matrix signal instance or frame a port of the node stands for.</summary>
        private static DataObject KMatrixElement(DataObject port) =>
            L1(L1(port, "IsParentOfBusCfgSignalInstance"), "ECUSignalInstanceRef") ?? L1(L1(port, "IsParentOfBusCfgFrame"), "ECUFrameRef");

        private static DataObject Channel(DataObject kmPort) => L1(kmPort, "IsChildOfKMatrixChannel");

        private static bool TwoChannels(DataObject kmChannel) => L(L1(kmChannel, "IsChildOfKMatrixCluster"), "IsParentOfKMatrixChannel").Count() > 1;

        private static string Letter(DataObject kmChannel) => kmChannel?.Get<string>("FlexRayChannelName") ?? "";

        /// <summary>The bus-configuration id of a K-matrix frame or signal instance: with two channels the port's channel letter is added.</summary>
        private static string BusId(DataObject kmElement, DataObject kmPort) =>
            kmElement == null ? null : kmElement.Id + (TwoChannels(Channel(kmPort)) ? Letter(Channel(kmPort)) : "");

        /// <summary>Dynamic unless the frame's triggering on the channel is one of the static ones.</summary>
        private static bool IsDynamic(DataObject kmFrame, DataObject kmChannel)
        {
            bool second = TwoChannels(kmChannel) && Letter(kmChannel) != "A";
            EFrameTriggeringType? type = kmFrame.Get<EFrameTriggeringType?>(second ? "FrameTriggeringTypeCh2" : "FrameTriggeringType");
            return !(type.HasValue && type.Value.ToString().StartsWith("Static"));
        }

        #endregion
    }
}
