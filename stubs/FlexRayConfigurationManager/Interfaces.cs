// Stand-in for the interfaces of the configuration managers of the product's other assemblies (FlexRay
// configuration manager, bus configuration manager, configuration update manager): the services the
// configuration tool asks for, with the members it calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

namespace torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces
{
    /// <summary>Which part of the configuration a view or an assignment works on (several names per mode).</summary>
    public enum EConfigurationMode
    {
        Simulation, Monitoring, Configuration, Automatic,
        SimulationConfiguration = Simulation, IlConfigurationMode = Simulation, NodePool = Simulation,
        MonitoringConfiguration = Monitoring, DistributionConfigurationMode = Monitoring, Cluster = Monitoring,
        ClusterExportMode = Configuration
    }

    public enum EBoardTypeCompatibilityLevel { Ok, TaskIdle, Failed, FailedWithMultipleBusses, NothingMatches }

    public enum EKMatrixFileSupportInfo { fsi_SupportedFile, fsi_NonSupportedFileFormat, fsi_NonSupportedFileVersion }

    /// <summary>Asks the user for the matrix file when a loaded project's file is missing (null: none).</summary>
    public delegate string GetFIBEXFileName();

    /// <summary>Named in `using` aliases of the tool only.</summary>
    public interface IStreams { }

    public interface IFlexRayConfigurationManager
    {
        /// <summary>Whether the next matrix import validates the file against its schema.</summary>
        bool SchemaValidation { get; set; }
        IParameterAccess GetParameterAccess();
        IKMatrixHandler GetKMatrixHandler();
        IHardwareConfigurationHelper GetHardwareConfigurationHelper();
        IdSPACENodeConfigurationSupporter GetdSPACENodeConfigurationSupporter();
        IdSPACENodeConfigurationWizard GetdSPACENodeConfigurationWizard();
        IdSPACENodeConsistencyChecker GetdSPACENodeConsistencyChecker();
        ICCMembershipHandler GetCCMembershipHandler();
        IPathHelper GetPathHelper();
        ICRCHelper GetCRCHelper();
    }

    /// <summary>Reads and writes the named values of the objects.</summary>
    public interface IParameterAccess
    {
        T GetParameter<T>(IObjectBase element, IDataAccessor<T> parameter);
        TResult GetParameter<T, TResult>(IObjectBase element, IDataAccessor<T> parameter);
        void SetParameter<T>(IObjectBase element, IDataAccessor<T> parameter, T value);
        bool GetConfigurable<T>(IObjectBase element, IDataAccessor<T> parameter);
        void SynchronizeWithOtherPorts<T>(IObjectBase hilPort, IObjectBase hilSignalInstance, IDataAccessor<T> parameter);
        IEnumerable<IObjectBase> GetAllHilFramesWithSlotId(IObjectBase hilPort, int slotId);
        IEnumerable<IObjectBase> GetAllHilPortsOfFrame(bool isMonitored, string ecuPortId, IObjectBase hilFrame);
    }

    public interface IKMatrixFileInformation
    {
        DateTime FileModificationTime { get; }
        EKMatrixFileSupportInfo FileSupportInfo { get; }
        bool SchemaValidationSupportInfo { get; }
        string FileFormat { get; }
        string FileVersion { get; }
    }

    /// <summary>Imports the matrix file into the K-matrix and keeps its import state.</summary>
    public interface IKMatrixHandler
    {
        event PropertyChangedEventHandler KMatrixFileImportedChangedEvent;
        bool KMatrixFileImported { get; }
        string KMatrixFileName { get; set; }
        string ImportedKMatrixFilePathName { get; }
        string ProjectPath { get; set; }
        GetFIBEXFileName GetKMatrixFileName { set; }
        bool ImportKMatrixFile(string fileName, IHardwareConfigurationHelper hardware);
        IKMatrixFileInformation GetFileInfo(string filePath);
    }

    public interface IHardwareConfigurationHelper
    {
        event EventHandler HardwareConfigurationChangedEvent;
        string UsedProcessorBoardType { get; }
        string UsedIOBoardType { get; }
        string UsedControllerModule { get; }
        double RXSlotSafetyMarginFactor { get; set; }
        double TXSlotSafetyMarginFactor { get; set; }
        double MaximumSlotSafetyMarginFactor { get; }
        IList<string> GetAvailableProcessorBoardTypes();
        IList<string> GetAvailableIOBoardTypes(string processorBoardType);
        IList<string> GetAvailableControllerModules(string processorBoardType, string ioBoardType);
        EBoardTypeCompatibilityLevel CheckHardwareConfiguration(string processorBoardType);
        EBoardTypeCompatibilityLevel CheckHardwareConfiguration(string processorBoardType, string ioBoardType);
        EBoardTypeCompatibilityLevel CheckHardwareConfiguration(string processorBoardType, string ioBoardType, string controllerModule);
        bool IsLoggingAndReplayConfigurationCompatibleWithHardwareConfiguration(string processorBoardType);
        void SetCurrentHardwareConfiguration(string processorBoardType, string ioBoardType, string controllerModule);
        void SetHardwareConfiguration(string processorBoardType, string ioBoardType, string controllerModule);
        void SendHardwareConfigurationMessage();
        double GetMicroSeconds(double slotSafetyMarginFactor);
        void ResetSafetyMargins();
        void GetHILControllersAndBuffers(IList<IObjectBase> controllers, IList<IObjectBase> buffers);
    }

    /// <summary>Assigns frames and signals to simulation, monitoring and tasks of the test node (ids are Id values).</summary>
    public interface IdSPACENodeConfigurationSupporter
    {
        bool IsCodeGenerationPossible { get; }
        void AssignFrameToSimulation(string nodeId, string frameId, string portId);
        void AssignSignalToSimulation(string nodeId, string signalInstanceId, string portId);
        void AssignFrameToMonitoring(string nodeId, string frameId, string portId);
        void AssignSignalToMonitoring(string nodeId, string signalInstanceId, string portId);
        void RemoveFrameFromSimulation(string nodeId, string hilFrameId, string portId);
        void RemoveSignalFromSimulation(string nodeId, string hilSignalInstanceId, string portId);
        void RemoveFrameFromMonitoring(string nodeId, string hilFrameId, string portId);
        void RemoveSignalFromMonitoring(string nodeId, string hilSignalInstanceId, string portId);
        IObjectBase CreateTask(string nodeId, ETaskType taskType, string name);
        void RemoveTask(string taskId);
        void AssignFrameToTask(string taskId, string hilFrameId, string hilPortId);
        void AssignSignalToTask(string taskId, string hilSignalInstanceId, string hilPortId);
        void RemoveFrameFromTask(string taskId, string hilFrameId, string hilPortId);
        void RemoveSignalFromTask(string taskId, string hilSignalInstanceId, string hilPortId);
        void RecalculateWCET(string taskId);
        void GetMuxPDUSwitchCodes(string hilFrameId, out IList<uint> switchCodesEvent, out IList<uint> switchCodesCyclic);
        void SetMultipleBusses(bool enable, uint configurationId);
        void SetAutomaticComDeliverTaskOffsetShift(uint offsetShift);
    }

    public interface IdSPACENodeConfigurationWizard
    {
        void AutomaticallyCreateAndConfigureTasks(string nodeId);
    }

    public interface IdSPACENodeConsistencyChecker
    {
        bool CanFrameBeSimulated(string nodeId, string frameId, string portId);
        bool CanSignalBeSimulated(string nodeId, string signalInstanceId, string portId);
        bool CanFrameBeMonitored(string nodeId, string frameId, string portId);
        bool CanSignalBeMonitored(string nodeId, string signalInstanceId, string portId);
        bool IsFrameWithTaskCompatible(string hilFrameId, string taskId, string hilPortId);
        bool IsSignalWithTaskCompatible(string hilSignalInstanceId, string taskId, string hilPortId);
        bool CanTaskBeRemoved(string taskId);
        bool IsTaskNameValid(string taskId);
        bool IsTaskTimingValid(string taskId);
    }

    /// <summary>What a task parameter provider hands on to the providers it makes.</summary>
    public interface ITaskSupporter
    {
        IdSPACENodeConsistencyChecker Checker { get; }
        IdSPACENodeConfigurationSupporter Supporter { get; }
    }

    /// <summary>Keeps the controller (CC) memberships of the ECU memberships and HIL ports.</summary>
    public interface ICCMembershipHandler
    {
        void SynchronizeEcuMemberhships();
        void SynchronizeMemberships(IObjectBase ecuMembership);
        bool HasSeparateMembership(IObjectBase hilPort);
        void DefineSeparateHilPortMembership(IObjectBase hilPort, IObjectBase ecuMembership, int membership);
        void UndefineSeparateHilPortMembership(IObjectBase hilPort, IObjectBase ecuMembership);
    }

    public interface IPathHelper
    {
        /// <summary>Makes path relative to basePath (when relative is set and possible) or absolute; converted tells whether it is relative.</summary>
        string TransformPath(string path, string basePath, bool relative, out bool converted);
    }

    public interface IAlgorithm
    {
        string Name { get; }
        int ID { get; }
        bool Used { get; }
    }

    /// <summary>The CRC settings read from a CRC settings file.</summary>
    public interface ICRCHoldingStructure
    {
        string FrameIDPath { get; }
        string HeaderPath { get; }
        string IncludePath { get; }
        bool IsFrameIDPathRelative { get; }
        bool IsHeaderPathRelative { get; }
        bool IsIncludePathRelative { get; }
        IEnumerable<IAlgorithm> CRCAlgorithms { get; }
    }

    public interface ICRCHelper
    {
        IObjectBase CreateAlgorithmDefinition(string id, string name, int index, IObjectBase crcSettings, bool isUsed);
        void DeleteCrcAlgorithmDefinition(IObjectBase algorithm);
        ICRCHoldingStructure ReadToStructure(Stream stream);
        void Write(Stream stream, IObjectBase crcSettings, IParameterAccess parameterAccess);
    }
}

namespace torneTec.FlexRayMM.FlexRayConfigurationUpdateManager.Interfaces
{
    public interface IFlexRayConfigurationUpdateManager
    {
        /// <summary>Raised after the configuration was brought to a re-read matrix file.</summary>
        event EventHandler FlexRayConfigurationUpdated;
        bool UpdateConfiguration(string kMatrixFileName);
    }
}

namespace torneTec.FlexRayMM.BusConfigurationManager.Interfaces
{
    using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
    using torneTec.FlexRayMM.FlexRayConfigurationUpdateManager.Interfaces;

    public interface IBusConfigurationManager
    {
        IFlexRayConfigurationManager FlexRayConfigurationManager { get; }
        IFlexRayConfigurationUpdateManager FlexRayConfigurationUpdateManager { get; }
    }
}
