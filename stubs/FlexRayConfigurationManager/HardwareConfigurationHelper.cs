// Stand-in for the hardware configuration helper of the FlexRay configuration manager: knows a small
// table of processor boards, I/O boards and controller modules, checks a combination against the
// matrix (channels), the tasks and the multiple-bus setting, keeps the chosen hardware in the project
// settings (the board type also on the test node), makes the node's controllers, assigns the HIL
// frames to controller buffers and keeps the slot safety margins (bounded by the cluster's timing).
using System;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces;

namespace torneTec.FlexRayMM.FlexRayConfigurationManager
{
    public class HardwareConfigurationHelper : IHardwareConfigurationHelper
    {
        private class ProcessorBoard
        {
            public string Name; public bool LoggingAndReplay; public int MaxApplicationTasks; public string[] IOBoards;
        }

        private class ControllerModule
        {
            public string Name; public int Controllers; public uint Buffers; public int Channels; public bool MultipleBusses;
        }

        private static readonly ProcessorBoard[] s_ProcessorBoards =
        {
            new ProcessorBoard { Name = "PB100", LoggingAndReplay = true, MaxApplicationTasks = 8, IOBoards = new[] { "IO10", "IO20" } },
            new ProcessorBoard { Name = "PB200", LoggingAndReplay = true, MaxApplicationTasks = 16, IOBoards = new[] { "IO10", "IO20" } },
            new ProcessorBoard { Name = "t1060", LoggingAndReplay = false, MaxApplicationTasks = 4, IOBoards = new[] { "IO20" } },
        };

        private static readonly Dictionary<string, string[]> s_IOBoards = new Dictionary<string, string[]>
        {
            ["IO10"] = new[] { "CC1", "CC2" },
            ["IO20"] = new[] { "CC2", "CC4" },
        };

        private static readonly ControllerModule[] s_ControllerModules =
        {
            new ControllerModule { Name = "CC1", Controllers = 1, Buffers = 128, Channels = 1, MultipleBusses = false },
            new ControllerModule { Name = "CC2", Controllers = 2, Buffers = 128, Channels = 2, MultipleBusses = true },
            new ControllerModule { Name = "CC4", Controllers = 4, Buffers = 64, Channels = 2, MultipleBusses = true },
        };

        public const double DefaultSlotSafetyMarginFactor = 1.0;

        private readonly DataStore m_BusCfg;
        private readonly DataStore m_KMatrix;
        private readonly SendMessage m_SendMessage;
        private readonly ParameterAccess m_ParameterAccess;

        public HardwareConfigurationHelper(DataStore busCfg, DataStore kMatrix, SendMessage sendMessage, ParameterAccess parameterAccess)
        {
            m_BusCfg = busCfg;
            m_KMatrix = kMatrix;
            m_SendMessage = sendMessage;
            m_ParameterAccess = parameterAccess;
        }

        public event EventHandler HardwareConfigurationChangedEvent;

        private DataObject Settings => m_BusCfg.OfKind("ProjectSettings").FirstOrDefault();

        private DataObject Node => m_BusCfg.OfKind("ECU").FirstOrDefault();

        public string UsedProcessorBoardType => Settings?.Get<string>("ProcessorBoardType");

        public string UsedIOBoardType => Settings?.Get<string>("IOBoardType");

        public string UsedControllerModule => Settings?.Get<string>("ControllerModule");

        public double RXSlotSafetyMarginFactor
        {
            get { return Settings?.Get<double?>("RXSlotSafetyMarginFactor") ?? DefaultSlotSafetyMarginFactor; }
            set { SetMargin("RXSlotSafetyMarginFactor", value); }
        }

        public double TXSlotSafetyMarginFactor
        {
            get { return Settings?.Get<double?>("TXSlotSafetyMarginFactor") ?? DefaultSlotSafetyMarginFactor; }
            set { SetMargin("TXSlotSafetyMarginFactor", value); }
        }

        /// <summary>The number of static slots in a cycle: (GdCycle / GdMacrotick) / GdStaticSlot of the cluster; 0 without timing.</summary>
        public double MaximumSlotSafetyMarginFactor
        {
            get
            {
                double macrotick = ClusterValue("GdMacrotick"), slot = ClusterValue("GdStaticSlot");
                return macrotick > 0 && slot > 0 ? ClusterValue("GdCycle") / macrotick / slot : 0;
            }
        }

        public double GetMicroSeconds(double slotSafetyMarginFactor) => slotSafetyMarginFactor * ClusterValue("GdStaticSlot") * ClusterValue("GdMacrotick");

        public void ResetSafetyMargins()
        {
            RXSlotSafetyMarginFactor = DefaultSlotSafetyMarginFactor;
            TXSlotSafetyMarginFactor = DefaultSlotSafetyMarginFactor;
        }

        public IList<string> GetAvailableProcessorBoardTypes() => s_ProcessorBoards.Select(b => b.Name).ToList();

        public IList<string> GetAvailableIOBoardTypes(string processorBoardType) => Board(processorBoardType)?.IOBoards.ToList() ?? new List<string>();

        public IList<string> GetAvailableControllerModules(string processorBoardType, string ioBoardType)
            => GetAvailableIOBoardTypes(processorBoardType).Contains(ioBoardType) ? s_IOBoards[ioBoardType].ToList() : new List<string>();

        /// <summary>The best level any I/O board and controller module reach with the processor board.</summary>
        public EBoardTypeCompatibilityLevel CheckHardwareConfiguration(string processorBoardType)
            => Board(processorBoardType) == null ? EBoardTypeCompatibilityLevel.NothingMatches
                : GetAvailableIOBoardTypes(processorBoardType).Select(io => CheckHardwareConfiguration(processorBoardType, io)).DefaultIfEmpty(EBoardTypeCompatibilityLevel.Failed).Min();

        public EBoardTypeCompatibilityLevel CheckHardwareConfiguration(string processorBoardType, string ioBoardType)
            => Board(processorBoardType) == null || ioBoardType == null || !s_IOBoards.ContainsKey(ioBoardType) ? EBoardTypeCompatibilityLevel.NothingMatches
                : GetAvailableControllerModules(processorBoardType, ioBoardType).Select(cc => CheckHardwareConfiguration(processorBoardType, ioBoardType, cc)).DefaultIfEmpty(EBoardTypeCompatibilityLevel.Failed).Min();

        /// <summary>
        /// NothingMatches for an unknown name; Failed when the boards do not fit together or the module has fewer
        /// channels than the matrix; FailedWithMultipleBusses when multiple busses are on and the module cannot;
        /// TaskIdle when the node has more application tasks than the board runs; otherwise Ok.
        /// </summary>
        public EBoardTypeCompatibilityLevel CheckHardwareConfiguration(string processorBoardType, string ioBoardType, string controllerModule)
        {
            ProcessorBoard board = Board(processorBoardType);
            ControllerModule module = s_ControllerModules.FirstOrDefault(m => m.Name == controllerModule);
            if (board == null || module == null || ioBoardType == null || !s_IOBoards.ContainsKey(ioBoardType))
            {
                return EBoardTypeCompatibilityLevel.NothingMatches;
            }
            if (!GetAvailableControllerModules(processorBoardType, ioBoardType).Contains(controllerModule) || m_KMatrix.OfKind("Channel").Count() > module.Channels)
            {
                return EBoardTypeCompatibilityLevel.Failed;
            }
            if (!module.MultipleBusses && (Settings?.Get<bool>("PreparedForMultipleBussesOnCN") ?? false))
            {
                return EBoardTypeCompatibilityLevel.FailedWithMultipleBusses;
            }
            return m_BusCfg.OfKind("ApplicationTask").Count() > board.MaxApplicationTasks ? EBoardTypeCompatibilityLevel.TaskIdle : EBoardTypeCompatibilityLevel.Ok;
        }

        /// <summary>False when the board has no logging and replay and an application task captures data or triggers a real-time test.</summary>
        public bool IsLoggingAndReplayConfigurationCompatibleWithHardwareConfiguration(string processorBoardType)
            => Board(processorBoardType)?.LoggingAndReplay != false
               || !m_BusCfg.OfKind("ApplicationTask").Any(t => t.Get("DataCaptureId") != null || t.Get<bool>("RTTTrigger"));

        public void SetCurrentHardwareConfiguration(string processorBoardType, string ioBoardType, string controllerModule)
            => SetHardwareConfiguration(processorBoardType, ioBoardType, controllerModule);

        public void SetHardwareConfiguration(string processorBoardType, string ioBoardType, string controllerModule)
        {
            if (!Apply(processorBoardType, ioBoardType, controllerModule))
            {
                m_SendMessage?.Invoke(MessageIDList.M_BOARDS_COMBINATION_NOT_VALID, MessagePriority.Error, this, processorBoardType, ioBoardType, controllerModule);
            }
        }

        /// <summary>Keeps the hardware set if it still fits, otherwise sets the first fitting combination of the table.</summary>
        public bool SearchAndSetFirstCompatibleHardware()
        {
            if (Apply(UsedProcessorBoardType, UsedIOBoardType, UsedControllerModule))
            {
                return true;
            }
            foreach (ProcessorBoard board in s_ProcessorBoards)
            {
                foreach (string io in board.IOBoards)
                {
                    foreach (string cc in s_IOBoards[io])
                    {
                        if (Apply(board.Name, io, cc))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public void SendHardwareConfigurationMessage()
        {
            if (UsedProcessorBoardType != null && UsedIOBoardType != null && UsedControllerModule != null)
            {
                m_SendMessage?.Invoke(MessageIDList.FlexRayMM_ApplicationGUI_SetHardwareConfiguration, MessagePriority.Information, this, UsedProcessorBoardType, UsedIOBoardType, UsedControllerModule);
            }
            HardwareConfigurationChangedEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The node's controllers; each HIL port goes to the controller its CC membership names (the RX pool to the
        /// one with most free buffers) and each of its frames gets a buffer there, one per frame and controller.
        /// </summary>
        public void GetHILControllersAndBuffers(IList<IObjectBase> controllers, IList<IObjectBase> buffers)
        {
            DataObject node = Node;
            if (node == null)
            {
                return;
            }
            List<DataObject> ctrls = node.Linked("IsParentOfBusCfgCommunicationController").Cast<DataObject>().ToList();
            foreach (DataObject ctrl in ctrls)
            {
                ctrl.Linked("IsParentOfBusCfgCCBuffer").ToList().ForEach(b => m_BusCfg.Remove(b));
                ctrl.Linked("IsParentOfBusCfgAbstractPort").ToList().ForEach(p => DataStore.Unlink(ctrl, p));
                controllers.Add(ctrl);
            }
            foreach (DataObject port in m_BusCfg.OfKind("AbstractPort").ToList())
            {
                int membership = port.Get<int?>("CCMembership") ?? 0;
                DataObject ctrl = membership > 0 && membership <= ctrls.Count ? ctrls[membership - 1]
                    : membership == -1 ? ctrls.OrderByDescending(c => c.Get<long>("BuffersNumber") - c.Linked("IsParentOfBusCfgCCBuffer").Count).FirstOrDefault() : null;
                if (ctrl == null)
                {
                    continue;
                }
                DataStore.Link(ctrl, port);
                foreach (DataObject frame in port.Linked("IsParentOfBusCfgFrame").Except(ctrl.Linked("IsParentOfBusCfgCCBuffer").SelectMany(b => ((DataObject)b).Linked("FrameRef"))).ToList())
                {
                    DataObject buffer = m_BusCfg.Create("CCBuffer", shortName: frame.ShortName);
                    DataStore.Link(ctrl, buffer);
                    DataStore.Ref(buffer, "FrameRef", frame);
                    buffers.Add(buffer);
                }
            }
        }

        private static ProcessorBoard Board(string name) => s_ProcessorBoards.FirstOrDefault(b => b.Name == name);

        private double ClusterValue(string name) => m_KMatrix.OfKind("Cluster").FirstOrDefault()?.Get<double?>(name) ?? 0;

        private void SetMargin(string name, double value)
        {
            if (value < 0 || value > MaximumSlotSafetyMarginFactor)
            {
                throw new ArgumentOutOfRangeException(name, value, "The slot safety margin must lie between 0 and the number of static slots.");
            }
            m_ParameterAccess.SetParameter(Settings, new DataAccessor<double>(name), value);
        }

        /// <summary>Sets a fitting hardware: stores it, makes the node's controllers; a TaskIdle fit drops the node's tasks.</summary>
        private bool Apply(string processorBoardType, string ioBoardType, string controllerModule)
        {
            EBoardTypeCompatibilityLevel level = CheckHardwareConfiguration(processorBoardType, ioBoardType, controllerModule);
            DataObject settings = Settings;
            if (settings == null || (level != EBoardTypeCompatibilityLevel.Ok && level != EBoardTypeCompatibilityLevel.TaskIdle))
            {
                return false;
            }
            if (level == EBoardTypeCompatibilityLevel.TaskIdle)
            {
                m_BusCfg.OfKind("ApplicationTask").Concat(m_BusCfg.OfKind("CommunicationTask")).ToList().ForEach(t => m_BusCfg.Remove(t));
            }
            m_ParameterAccess.SetParameter(settings, new DataAccessor<string>("ProcessorBoardType"), processorBoardType);
            m_ParameterAccess.SetParameter(settings, new DataAccessor<string>("IOBoardType"), ioBoardType);
            m_ParameterAccess.SetParameter(settings, new DataAccessor<string>("ControllerModule"), controllerModule);
            DataObject node = Node;
            if (node != null)
            {
                node.Set("BoardType", Enum.TryParse(processorBoardType, out ESupportedBoardType boardType) ? (object)boardType : null);
                node.Linked("IsParentOfBusCfgCommunicationController").ToList().ForEach(c => m_BusCfg.Remove(c, true));
                ControllerModule module = s_ControllerModules.First(m => m.Name == controllerModule);
                for (int i = 1; i <= module.Controllers; i++)
                {
                    DataObject ctrl = m_BusCfg.Create("CommunicationController", shortName: controllerModule + "_" + i);
                    ctrl.Set("CCType", Enum.TryParse(controllerModule, out ESupportedCCType ccType) ? (object)ccType : null);
                    ctrl.Set("BuffersNumber", module.Buffers);
                    ctrl.Set("PKeySlotUsedForSync", false);
                    ctrl.Set("PKeySlotUsedForStartup", false);
                    DataStore.Link(node, ctrl);
                }
            }
            SendHardwareConfigurationMessage();
            return true;
        }
    }
}
