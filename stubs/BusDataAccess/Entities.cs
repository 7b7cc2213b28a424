// Stand-in for the entity interfaces of the bus data access (K-matrix and bus configuration models):
// only the entities, value accessors and relations the configuration tool reads. Implemented at run time
// by Generator (BusDataAccessSupporter.cs): a Data property reads the value named like it, a Relations
// property the links named like it.
using System;
using System.Collections.Generic;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;

namespace torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel
{
    public interface IKMatrixEntities
    {
        IKMatrixRoot Root { get; }
        IKMatrixElement Element { get; }
        IKMatrixCluster Cluster { get; }
        IKMatrixChannel Channel { get; }
        IKMatrixECU ECU { get; }
        IKMatrixCommunicationController CommunicationController { get; }
        IKMatrixAbstractPort AbstractPort { get; }
        IKMatrixInPort InPort { get; }
        IKMatrixOutPort OutPort { get; }
        IKMatrixFrame Frame { get; }
        IKMatrixSubFrame SubFrame { get; }
        IKMatrixFrameMultiplexer FrameMultiplexer { get; }
        IKMatrixSignal Signal { get; }
        IKMatrixSignalInstance SignalInstance { get; }
        IKMatrixSignalGroup SignalGroup { get; }
        IKMatrixCoding Coding { get; }
        IKMatrixAbsolutelyScheduledTiming AbsolutelyScheduledTiming { get; }
        IKMatrixTransmissionModeDeclaration TransmissionModeDeclaration { get; }
        IKMatrixTransmissionModeTiming TransmissionModeTiming { get; }
        IKMatrixCyclicControlledTiming CyclicControlledTiming { get; }
        IKMatrixEventControlledTiming EventControlledTiming { get; }
        IKMatrixEndToEndProtection EndToEndProtection { get; }
        IKMatrixEndToEndProtectionSignalIPDU EndToEndProtectionSignalIPDU { get; }
        IKMatrixEndToEndDescription EndToEndDescription { get; }
        IKMatrixECUDiagnosticAddress ECUDiagnosticAddress { get; }
    }

    public interface IKMatrixRoot : IEntity<IKMatrixRootData, IKMatrixRootRelations> { }
    public interface IKMatrixRootData : IElementData
    {
        IDataAccessor<string> DescriptionDe { get; }
        IDataAccessor<string> DescriptionEn { get; }
        IDataAccessor<string> ECUNetworkFileFormat { get; }
        IDataAccessor<string> ECUNetworkFileName { get; }
        IDataAccessor<DateTime?> ECUNetworkFileTime { get; }
        IDataAccessor<string> ECUNetworkFileVersion { get; }
        IDataAccessor<string> LongNameDe { get; }
        IDataAccessor<string> LongNameEn { get; }
        IDataAccessor<string> RevisionLabel { get; }
    }
    public interface IKMatrixRootRelations
    {
        Relation IsParentOfKMatrixCluster { get; }
    }

    public interface IKMatrixElement : IEntity<IElementData, INoRelations> { }
    public interface IKMatrixCluster : IEntity<IKMatrixClusterData, IKMatrixClusterRelations> { }
    public interface IKMatrixClusterData : IElementData
    {
        IDataAccessor<double?> DynamicPartLength { get; }
        IDataAccessor<uint?> GNumberOfMinislots { get; }
        IDataAccessor<uint?> GNumberOfStaticSlots { get; }
        IDataAccessor<uint?> GPayloadLengthStatic { get; }
        IDataAccessor<double?> GdCycle { get; }
        IDataAccessor<double?> GdMacrotick { get; }
        IDataAccessor<uint?> GdMinislot { get; }
        IDataAccessor<uint?> GdNIT { get; }
        IDataAccessor<uint?> GdStaticSlot { get; }
        IDataAccessor<uint?> GdSymbolWindow { get; }
        IDataAccessor<int?> NumberOfDynamicCycles { get; }
        IDataAccessor<int?> NumberOfStaticCycles { get; }
        IDataAccessor<string> Physical { get; }
        IDataAccessor<string> PhysicalLayer { get; }
        IDataAccessor<double?> Speed { get; }
        IDataAccessor<double?> StaticPartLength { get; }
    }
    public interface IKMatrixClusterRelations
    {
        Relation IsParentOfKMatrixChannel { get; }
        Relation IsParentOfKMatrixECU { get; }
    }

    public interface IKMatrixChannel : IEntity<IKMatrixChannelData, IKMatrixChannelRelations> { }
    public interface IKMatrixChannelData : IElementData
    {
        IDataAccessor<char?> FlexRayChannelName { get; }
    }
    public interface IKMatrixChannelRelations
    {
        Relation IsChildOfKMatrixCluster { get; }
    }

    public interface IKMatrixECU : IEntity<IKMatrixECUData, IKMatrixECURelations> { }
    public interface IKMatrixECUData : IElementData
    {
        IDataAccessor<string> EntityTypeName { get; }
        IDataAccessor<int?> ResponseAddress { get; }
    }
    public interface IKMatrixECURelations
    {
        Relation IsChildOfKMatrixCluster { get; }
        Relation IsParentOfKMatrixAbstractPort { get; }
        Relation IsParentOfKMatrixCommunicationController { get; }
        Relation IsParentOfKMatrixECUDiagnosticAddress { get; }
        Relation IsParentOfKMatrixInPort { get; }
    }

    public interface IKMatrixCommunicationController : IEntity<IKMatrixCommunicationControllerData, IKMatrixCommunicationControllerRelations> { }
    public interface IKMatrixCommunicationControllerData : IElementData
    {
        IDataAccessor<bool?> IsLeadingColdStarter { get; }
        IDataAccessor<uint?> PKeySlotId { get; }
        IDataAccessor<bool?> PKeySlotUsedForStartup { get; }
        IDataAccessor<bool?> PKeySlotUsedForSync { get; }
    }
    public interface IKMatrixCommunicationControllerRelations
    {
        Relation IsChildOfKMatrixChannel { get; }
        Relation IsParentOfKMatrixAbstractPort { get; }
    }

    public interface IKMatrixAbstractPort : IEntity<IKMatrixAbstractPortData, IKMatrixAbstractPortRelations> { }
    public interface IKMatrixAbstractPortData : IElementData
    {
        IDataAccessor<string> EntityTypeName { get; }
    }
    public interface IKMatrixAbstractPortRelations
    {
        Relation IsChildOfKMatrixChannel { get; }
        Relation IsChildOfKMatrixCommunicationController { get; }
        Relation IsChildOfKMatrixECU { get; }
        Relation IsParentOfKMatrixFrame { get; }
    }

    public interface IKMatrixInPort : IEntity<IKMatrixAbstractPortData, IKMatrixInPortRelations> { }
    public interface IKMatrixInPortRelations
    {
        Relation IsParentOfKMatrixFrame { get; }
    }

    public interface IKMatrixOutPort : IEntity<IKMatrixAbstractPortData, IKMatrixOutPortRelations> { }
    public interface IKMatrixOutPortRelations
    {
        Relation IsChildOfKMatrixECU { get; }
    }

    public interface IKMatrixFrame : IEntity<IKMatrixFrameData, IKMatrixFrameRelations> { }
    public interface IKMatrixFrameData : IElementData
    {
        IDataAccessor<int?> BaseCycle { get; }
        IDataAccessor<int?> CycleRepetition { get; }
        IDataAccessor<double?> DebounceTimeRange { get; }
        IDataAccessor<double?> DebounceTimeRangeCh2 { get; }
        IDataAccessor<double?> DebounceTimeRangeToleranceMaxValue { get; }
        IDataAccessor<double?> DebounceTimeRangeToleranceMaxValueCh2 { get; }
        IDataAccessor<double?> DebounceTimeRangeToleranceMinValue { get; }
        IDataAccessor<double?> DebounceTimeRangeToleranceMinValueCh2 { get; }
        IDataAccessor<EFrameContentType?> FrameContentType { get; }
        IDataAccessor<EFrameTriggeringType?> FrameTriggeringType { get; }
        IDataAccessor<EFrameTriggeringType?> FrameTriggeringTypeCh2 { get; }
        IDataAccessor<bool?> IsStartUpFrame { get; }
        IDataAccessor<bool?> IsSyncFrame { get; }
        IDataAccessor<uint?> Offset { get; }
        IDataAccessor<int?> PayloadLength { get; }
        IDataAccessor<double?> RepeatingTimeRange { get; }
        IDataAccessor<double?> RepeatingTimeRangeCh2 { get; }
        IDataAccessor<double?> RepeatingTimeRangeToleranceMaxValue { get; }
        IDataAccessor<double?> RepeatingTimeRangeToleranceMaxValueCh2 { get; }
        IDataAccessor<double?> RepeatingTimeRangeToleranceMinValue { get; }
        IDataAccessor<double?> RepeatingTimeRangeToleranceMinValueCh2 { get; }
        IDataAccessor<int?> SlotId { get; }
    }
    public interface IKMatrixFrameRelations
    {
        Relation IsChildOfKMatrixEndToEndProtectionSignalIPDU { get; }
        Relation IsChildOfKMatrixInPort { get; }
        Relation IsChildOfKMatrixOutPort { get; }
        Relation IsParentOfKMatrixAbsolutelyScheduledTiming { get; }
        Relation IsParentOfKMatrixFrameMultiplexer { get; }
        Relation IsParentOfKMatrixSignalInstance { get; }
        Relation IsParentOfKMatrixTransmissionModeDeclaration { get; }
    }

    public interface IKMatrixSubFrame : IEntity<IKMatrixSubFrameData, IKMatrixSubFrameRelations> { }
    public interface IKMatrixSubFrameData : IElementData
    {
        IDataAccessor<uint?> BitPosition { get; }
        IDataAccessor<EEndianessType?> Endianess { get; }
        IDataAccessor<int?> Length { get; }
        IDataAccessor<ESubPDUType?> SubPDUType { get; }
        IDataAccessor<int?> SwitchCode { get; }
    }
    public interface IKMatrixSubFrameRelations
    {
        Relation IsParentOfKMatrixSignalInstance { get; }
    }

    public interface IKMatrixFrameMultiplexer : IEntity<IKMatrixFrameMultiplexerData, INoRelations> { }
    public interface IKMatrixFrameMultiplexerData : IElementData
    {
        IDataAccessor<uint?> BitPosition { get; }
        IDataAccessor<IList<uint>> DynamicSegmentBitPositions { get; }
        IDataAccessor<IList<EEndianessType>> DynamicSegmentEndianesses { get; }
        IDataAccessor<IList<uint>> DynamicSegmentLengths { get; }
        IDataAccessor<EEndianessType?> Endianess { get; }
        IDataAccessor<int?> Length { get; }
        IDataAccessor<IList<uint>> StaticSegmentBitPositions { get; }
        IDataAccessor<IList<EEndianessType>> StaticSegmentEndianesses { get; }
        IDataAccessor<IList<uint>> StaticSegmentLengths { get; }
    }

    public interface IKMatrixSignal : IEntity<IKMatrixSignalData, IKMatrixSignalRelations> { }
    public interface IKMatrixSignalData : IElementData
    {
        IDataAccessor<double?> CodedDefaultValue { get; }
        IDataAccessor<IDictionary<ESystemState, EECUSendingBehavior>> ECUSendingBehavior { get; }
        IDataAccessor<string> SignalCalculationMethod { get; }
        IDataAccessor<IDictionary<string, string>> SignalCalculationMethodAttributes { get; }
        IDataAccessor<ESignalType?> SignalType { get; }
    }
    public interface IKMatrixSignalRelations
    {
        Relation IsParentOfKMatrixCoding { get; }
        Relation IsParentOfKMatrixSignalInstance { get; }
    }

    public interface IKMatrixSignalInstance : IEntity<IKMatrixSignalInstanceData, IKMatrixSignalInstanceRelations> { }
    public interface IKMatrixSignalInstanceData : IElementData
    {
        IDataAccessor<uint?> BitPosition { get; }
        IDataAccessor<EEndianessType?> Endianess { get; }
        IDataAccessor<short?> UpdateBitPosition { get; }
    }
    public interface IKMatrixSignalInstanceRelations
    {
        Relation IsChildOfKMatrixFrame { get; }
        Relation IsChildOfKMatrixInPort { get; }
        Relation IsChildOfKMatrixOutPort { get; }
        Relation IsChildOfKMatrixSignal { get; }
        Relation IsChildOfKMatrixSubFrame { get; }
    }

    public interface IKMatrixSignalGroup : IEntity<IElementData, INoRelations> { }
    public interface IKMatrixCoding : IEntity<IKMatrixCodingData, INoRelations> { }
    public interface IKMatrixCodingData : IElementData
    {
        IDataAccessor<uint?> CodedBitLength { get; }
        IDataAccessor<EDataTypes?> CodedDataType { get; }
        IDataAccessor<object> CodedInvalidValue { get; }
        IDataAccessor<object> CodedMaxValue { get; }
        IDataAccessor<EIntervalType?> CodedMaxValueIntervalType { get; }
        IDataAccessor<object> CodedMinValue { get; }
        IDataAccessor<EIntervalType?> CodedMinValueIntervalType { get; }
        IDataAccessor<ECodedToPhysConversionType?> CodedToPhysConversionType { get; }
        IDataAccessor<bool?> InvalidValueCorrectness { get; }
        IDataAccessor<bool?> IsCodedMaxValueDeduced { get; }
        IDataAccessor<bool?> IsCodedMinValueDeduced { get; }
        IDataAccessor<bool?> IsPhysicalDataTypeDeduced { get; }
        IDataAccessor<bool?> IsPhysicalDataTypeUsable { get; }
        IDataAccessor<bool?> IsPhysicalMaxValueDeduced { get; }
        IDataAccessor<bool?> IsPhysicalMinValueDeduced { get; }
        IDataAccessor<string> N0 { get; }
        IDataAccessor<string> N1 { get; }
        IDataAccessor<object> PhysInvalidValue { get; }
        IDataAccessor<EDataTypes?> PhysicalDataType { get; }
        IDataAccessor<object> PhysicalMaxValue { get; }
        IDataAccessor<EIntervalType?> PhysicalMaxValueIntervalType { get; }
        IDataAccessor<object> PhysicalMinValue { get; }
        IDataAccessor<EIntervalType?> PhysicalMinValueIntervalType { get; }
        IDataAccessor<string> UnitDisplayName { get; }
    }

    public interface IKMatrixAbsolutelyScheduledTiming : IEntity<IKMatrixAbsolutelyScheduledTimingData, INoRelations> { }
    public interface IKMatrixAbsolutelyScheduledTimingData : IElementData
    {
        IDataAccessor<int?> BaseCycle { get; }
        IDataAccessor<int?> CycleRepetition { get; }
        IDataAccessor<ushort?> PDUPosition { get; }
        IDataAccessor<short?> PDUUpdateBitPosition { get; }
    }

    public interface IKMatrixTransmissionModeDeclaration : IEntity<IElementData, IKMatrixTransmissionModeDeclarationRelations> { }
    public interface IKMatrixTransmissionModeDeclarationRelations
    {
        Relation IsParentOfKMatrixTransmissionModeTiming { get; }
    }

    public interface IKMatrixTransmissionModeTiming : IEntity<IKMatrixTransmissionModeTimingData, IKMatrixTransmissionModeTimingRelations> { }
    public interface IKMatrixTransmissionModeTimingData : IElementData
    {
        IDataAccessor<EFrameTriggeringType?> FrameTriggeringType { get; }
        IDataAccessor<uint?> TransmissionMode { get; }
    }
    public interface IKMatrixTransmissionModeTimingRelations
    {
        Relation IsParentOfKMatrixCyclicControlledTiming { get; }
        Relation IsParentOfKMatrixEventControlledTiming { get; }
    }

    public interface IKMatrixCyclicControlledTiming : IEntity<IKMatrixCyclicControlledTimingData, INoRelations> { }
    public interface IKMatrixCyclicControlledTimingData : IElementData
    {
        IDataAccessor<double?> RepeatingTimeRangeMaxValue { get; }
        IDataAccessor<double?> RepeatingTimeRangeMinValue { get; }
        IDataAccessor<double?> RepeatingTimeRangeValue { get; }
    }

    public interface IKMatrixEventControlledTiming : IEntity<IKMatrixEventControlledTimingData, INoRelations> { }
    public interface IKMatrixEventControlledTimingData : IElementData
    {
        IDataAccessor<double?> DebounceTimeRangeMaxValue { get; }
        IDataAccessor<double?> DebounceTimeRangeMinValue { get; }
        IDataAccessor<double?> DebounceTimeRangeValue { get; }
    }

    public interface IKMatrixEndToEndProtection : IEntity<IElementData, IKMatrixEndToEndProtectionRelations> { }
    public interface IKMatrixEndToEndProtectionRelations
    {
        Relation IsParentOfKMatrixEndToEndDescription { get; }
        Relation IsParentOfKMatrixEndToEndProtectionSignalIPDU { get; }
    }

    public interface IKMatrixEndToEndProtectionSignalIPDU : IEntity<IElementData, IKMatrixEndToEndProtectionSignalIPDURelations> { }
    public interface IKMatrixEndToEndProtectionSignalIPDURelations
    {
        Relation IsChildOfKMatrixEndToEndProtection { get; }
        Relation IsParentOfKMatrixSignalGroup { get; }
    }

    public interface IKMatrixEndToEndDescription : IEntity<IKMatrixEndToEndDescriptionData, IKMatrixEndToEndDescriptionRelations> { }
    public interface IKMatrixEndToEndDescriptionData : IElementData
    {
        IDataAccessor<long?> CRCOffset { get; }
        IDataAccessor<string> Category { get; }
        IDataAccessor<long?> CounterOffset { get; }
        IDataAccessor<long?> DataIDMode { get; }
        IDataAccessor<IList<long>> DataIDs { get; }
        IDataAccessor<long?> DataLength { get; }
        IDataAccessor<long?> MaxDeltaCounterInit { get; }
    }
    public interface IKMatrixEndToEndDescriptionRelations
    {
        Relation IsChildOfKMatrixEndToEndProtection { get; }
    }

    public interface IKMatrixECUDiagnosticAddress : IEntity<IKMatrixECUDiagnosticAddressData, INoRelations> { }
    public interface IKMatrixECUDiagnosticAddressData : IElementData
    {
        IDataAccessor<int?> DiagnosticAddress { get; }
        IDataAccessor<EDiagnosticAddressType?> DiagnosticAddressType { get; }
    }

    public interface IBusCfgEntities
    {
        IBusCfgRoot Root { get; }
        IBusCfgElement Element { get; }
        IBusCfgAbstractNamedElement AbstractNamedElement { get; }
        IBusCfgCluster Cluster { get; }
        IBusCfgChannel Channel { get; }
        IBusCfgECU ECU { get; }
        IBusCfgCommunicationController CommunicationController { get; }
        IBusCfgCCBuffer CCBuffer { get; }
        IBusCfgAbstractPort AbstractPort { get; }
        IBusCfgInPort InPort { get; }
        IBusCfgOutPort OutPort { get; }
        IBusCfgFrame Frame { get; }
        IBusCfgLPDU LPDU { get; }
        IBusCfgSignal Signal { get; }
        IBusCfgSignalInstance SignalInstance { get; }
        IBusCfgECUMembership ECUMembership { get; }
        IBusCfgPortMembership PortMembership { get; }
        IBusCfgAbstractTask AbstractTask { get; }
        IBusCfgApplicationTask ApplicationTask { get; }
        IBusCfgCommunicationTask CommunicationTask { get; }
        IBusCfgGroundStateTask GroundStateTask { get; }
        IBusCfgCrcSettings CrcSettings { get; }
        IBusCfgCrcAlgorithm CrcAlgorithm { get; }
        IBusCfgProjectSettings ProjectSettings { get; }
    }

    public interface IBusCfgRoot : IEntity<IElementData, IBusCfgRootRelations> { }
    public interface IBusCfgRootRelations
    {
        Relation IsParentOfBusCfgCluster { get; }
    }

    public interface IBusCfgElement : IEntity<IElementData, INoRelations> { }
    public interface IBusCfgAbstractNamedElement : IEntity<IBusCfgAbstractNamedElementData, INoRelations> { }
    public interface IBusCfgAbstractNamedElementData : IElementData
    {
        IDataAccessor<string> DescriptionDe { get; }
        IDataAccessor<string> DescriptionEn { get; }
        IDataAccessor<string> LongNameDe { get; }
        IDataAccessor<string> LongNameEn { get; }
    }

    public interface IBusCfgCluster : IEntity<IBusCfgClusterData, IBusCfgClusterRelations> { }
    public interface IBusCfgClusterData : IElementData
    {
        IDataAccessor<string> XCPMasterNodeId { get; }
    }
    public interface IBusCfgClusterRelations
    {
        Relation IsParentOfBusCfgECU { get; }
    }

    public interface IBusCfgChannel : IEntity<IBusCfgChannelData, IBusCfgChannelRelations> { }
    public interface IBusCfgChannelData : IElementData
    {
        IDataAccessor<char?> FlexRayChannelName { get; }
    }
    public interface IBusCfgChannelRelations
    {
        Relation IsParentOfBusCfgAbstractPort { get; }
    }

    public interface IBusCfgECU : IEntity<IBusCfgECUData, IBusCfgECURelations> { }
    public interface IBusCfgECUData : IElementData
    {
        IDataAccessor<ESupportedBoardType?> BoardType { get; }
    }
    public interface IBusCfgECURelations
    {
        Relation IsParentOfBusCfgAbstractPort { get; }
        Relation IsParentOfBusCfgApplicationTask { get; }
        Relation IsParentOfBusCfgCommunicationTask { get; }
        Relation IsParentOfBusCfgGroundStateTask { get; }
        Relation IsParentOfBusCfgInPort { get; }
        Relation IsParentOfBusCfgOutPort { get; }
    }

    public interface IBusCfgCommunicationController : IEntity<IBusCfgCommunicationControllerData, IBusCfgCommunicationControllerRelations> { }
    public interface IBusCfgCommunicationControllerData : IElementData
    {
        IDataAccessor<uint?> BuffersNumber { get; }
        IDataAccessor<ESupportedCCType?> CCType { get; }
        IDataAccessor<bool?> PKeySlotUsedForStartup { get; }
        IDataAccessor<bool?> PKeySlotUsedForSync { get; }
    }
    public interface IBusCfgCommunicationControllerRelations
    {
        Relation IsParentOfBusCfgCCBuffer { get; }
        Relation IsParentOfBusCfgInPort { get; }
        Relation IsParentOfBusCfgOutPort { get; }
    }

    public interface IBusCfgCCBuffer : IEntity<IElementData, INoRelations> { }
    public interface IBusCfgAbstractPort : IEntity<IBusCfgAbstractPortData, IBusCfgAbstractPortRelations> { }
    public interface IBusCfgAbstractPortData : IElementData
    {
        IDataAccessor<int?> CCMembership { get; }
        IDataAccessor<string> ECUId { get; }
        IDataAccessor<string> ECUPortId { get; }
        IDataAccessor<bool?> GenerateTRCPDUCRCVariables { get; }
        IDataAccessor<bool?> GenerateTRCPDURawDataVariables { get; }
        IDataAccessor<bool?> GenerateTRCPDUUpdateBitVariables { get; }
        IDataAccessor<bool?> GenerateTRCSignalValueVariables { get; }
        IDataAccessor<bool?> IsMonitored { get; }
        IDataAccessor<bool?> IsSimulated { get; }
        IDataAccessor<bool?> SLBlockGeneration { get; }
    }
    public interface IBusCfgAbstractPortRelations
    {
        Relation ECURef { get; }
        Relation IsChildOfBusCfgChannel { get; }
        Relation IsChildOfBusCfgCommunicationTask { get; }
        Relation IsChildOfBusCfgECUMembership { get; }
        Relation IsParentOfBusCfgFrame { get; }
        Relation IsParentOfKMatrixAbstractPort { get; }
    }

    public interface IBusCfgInPort : IEntity<IBusCfgInPortData, IBusCfgInPortRelations> { }
    public interface IBusCfgInPortData : IBusCfgAbstractPortData
    {
        IDataAccessor<bool?> GenerateTRCPDUReceiveStatusVariables { get; }
        IDataAccessor<bool?> GenerateTRCSignalStatusVariables { get; }
        IDataAccessor<bool?> RXPayloadLengthPort { get; }
        IDataAccessor<bool?> ReadStatusPort { get; }
    }
    public interface IBusCfgInPortRelations
    {
        Relation IsChildOfBusCfgCommunicationTask { get; }
        Relation RelatedHILInPortOnTheSecondChannel { get; }
    }

    public interface IBusCfgOutPort : IEntity<IBusCfgOutPortData, IBusCfgOutPortRelations> { }
    public interface IBusCfgOutPortData : IBusCfgAbstractPortData
    {
        IDataAccessor<object> AliveCounterIncrement { get; }
        IDataAccessor<object> AliveCounterStart { get; }
        IDataAccessor<object> AliveCounterStop { get; }
        IDataAccessor<bool?> GenerateTRCPDUTXControlVariables { get; }
        IDataAccessor<bool?> GenerateTRCSignalAliveCounterVariables { get; }
        IDataAccessor<bool?> GenerateTRCSignalValidityVariables { get; }
        IDataAccessor<bool?> IsUsedAsAliveCounter { get; }
        IDataAccessor<bool?> TXPayloadLengthPort { get; }
    }
    public interface IBusCfgOutPortRelations
    {
        Relation IsChildOfBusCfgCommunicationTask { get; }
        Relation RelatedHILOutPortOnTheSecondChannel { get; }
    }

    public interface IBusCfgFrame : IEntity<IBusCfgFrameData, IBusCfgFrameRelations> { }
    public interface IBusCfgFrameData : IElementData
    {
        IDataAccessor<bool?> CommitAPIFunctionGeneration { get; }
        IDataAccessor<uint?> DefaultCyclicSwitchCode { get; }
        IDataAccessor<uint?> DefaultEventSwitchCode { get; }
        IDataAccessor<uint?> DefaultTransmissionMode { get; }
        IDataAccessor<bool?> EnableTXTransmissionModesSLInterface { get; }
        IDataAccessor<EFlexRayKeySlotType?> FlexRayKeyFrameType { get; }
        IDataAccessor<bool?> IgnoreUpdateBit { get; }
        IDataAccessor<bool?> InitSLModelStartHWEnable { get; }
        IDataAccessor<bool?> InitSLModelStartSWEnable { get; }
        IDataAccessor<bool?> IsRXPayloadLengthManipulable { get; }
        IDataAccessor<bool?> IsTXPayloadLengthManipulable { get; }
        IDataAccessor<uint?> MaxNumberOfSLRXRawDataBytes { get; }
        IDataAccessor<uint?> MaxNumberOfSLTXRawDataBytes { get; }
        IDataAccessor<bool?> OverrideDefaultTransmissionMode { get; }
        IDataAccessor<int?> RXCRCAlgorithmId { get; }
        IDataAccessor<bool?> RXCRCCalculationEnabled { get; }
        IDataAccessor<bool?> RXRawDataSLGeneration { get; }
        IDataAccessor<int?> TXCRCAlgorithmId { get; }
        IDataAccessor<bool?> TXCRCCalculationEnabled { get; }
        IDataAccessor<bool?> TXRawDataSLGeneration { get; }
    }
    public interface IBusCfgFrameRelations
    {
        Relation ECUFrameRef { get; }
        Relation IsChildOfBusCfgAbstractPort { get; }
        Relation IsChildOfBusCfgInPort { get; }
        Relation IsChildOfBusCfgLPDU { get; }
        Relation IsChildOfBusCfgOutPort { get; }
        Relation IsParentOfBusCfgSignalInstance { get; }
    }

    public interface IBusCfgLPDU : IEntity<IBusCfgLPDUData, INoRelations> { }
    public interface IBusCfgLPDUData : IElementData
    {
        IDataAccessor<bool?> CommonTXBufferMode { get; }
    }

    public interface IBusCfgSignal : IEntity<IBusCfgSignalData, IBusCfgSignalRelations> { }
    public interface IBusCfgSignalData : IElementData
    {
        IDataAccessor<object> CodedDefaultValue { get; }
        IDataAccessor<object> CodedInitialValue { get; }
        IDataAccessor<EDataTypeTypes?> DefaultSLDataType { get; }
        IDataAccessor<object> PhysicalDefaultValue { get; }
        IDataAccessor<object> PhysicalInitialValue { get; }
        IDataAccessor<bool?> ValidityPort { get; }
    }
    public interface IBusCfgSignalRelations
    {
        Relation ECUSignalRef { get; }
    }

    public interface IBusCfgSignalInstance : IEntity<IBusCfgSignalInstanceData, IBusCfgSignalInstanceRelations> { }
    public interface IBusCfgSignalInstanceData : IElementData
    {
        IDataAccessor<bool> IsDeleted { get; }
        IDataAccessor<bool?> IsUsedForRXCRCCalculation { get; }
        IDataAccessor<bool?> IsUsedForTXCRCCalculation { get; }
    }
    public interface IBusCfgSignalInstanceRelations
    {
        Relation ECUSignalInstanceRef { get; }
        Relation IsChildOfBusCfgAbstractPort { get; }
        Relation IsChildOfBusCfgFrame { get; }
        Relation IsChildOfBusCfgInPort { get; }
        Relation IsChildOfBusCfgOutPort { get; }
        Relation IsChildOfBusCfgSignal { get; }
    }

    public interface IBusCfgECUMembership : IEntity<IBusCfgECUMembershipData, IBusCfgECUMembershipRelations> { }
    public interface IBusCfgECUMembershipData : IElementData
    {
        IDataAccessor<EECUDisableMode?> ECUDisableMode { get; }
        IDataAccessor<string> EcuID { get; }
        IDataAccessor<int?> MonitoringCCMembership { get; }
        IDataAccessor<int?> RxCCMembership { get; }
        IDataAccessor<int?> TxCCMembership { get; }
    }
    public interface IBusCfgECUMembershipRelations
    {
        Relation IsParentOfBusCfgPortMembership { get; }
    }

    public interface IBusCfgPortMembership : IEntity<IBusCfgPortMembershipData, INoRelations> { }
    public interface IBusCfgPortMembershipData : IElementData
    {
        IDataAccessor<string> HilPortID { get; }
        IDataAccessor<int?> Membership { get; }
    }

    public interface IBusCfgAbstractTask : IEntity<IBusCfgAbstractTaskData, INoRelations> { }
    public interface IBusCfgAbstractTaskData : IElementData
    {
        IDataAccessor<int?> BaseCycle { get; }
        IDataAccessor<int?> CycleRepetition { get; }
        IDataAccessor<uint?> Offset { get; }
        IDataAccessor<uint?> WCET { get; }
        IDataAccessor<double?> WCETAdjustmentFactor { get; }
    }

    public interface IBusCfgApplicationTask : IEntity<IBusCfgApplicationTaskData, IBusCfgApplicationTaskRelations> { }
    public interface IBusCfgApplicationTaskData : IBusCfgAbstractTaskData
    {
        IDataAccessor<int?> DataCaptureId { get; }
        IDataAccessor<uint?> FunctionWCET { get; }
        IDataAccessor<IList<uint>> OffsetsVector { get; }
        IDataAccessor<bool?> RTTTrigger { get; }
    }
    public interface IBusCfgApplicationTaskRelations
    {
        Relation IsChildOfBusCfgECU { get; }
        Relation IsParentOfBusCfgCommunicationTask { get; }
    }

    public interface IBusCfgCommunicationTask : IEntity<IBusCfgCommunicationTaskData, IBusCfgCommunicationTaskRelations> { }
    public interface IBusCfgCommunicationTaskData : IBusCfgAbstractTaskData
    {
        IDataAccessor<ECommunciationTaskType?> TaskType { get; }
    }
    public interface IBusCfgCommunicationTaskRelations
    {
        Relation IsChildOfBusCfgApplicationTask { get; }
        Relation IsParentOfBusCfgAbstractPort { get; }
    }

    public interface IBusCfgGroundStateTask : IEntity<IBusCfgGroundStateTaskData, INoRelations> { }
    public interface IBusCfgGroundStateTaskData : IBusCfgAbstractTaskData
    {
        IDataAccessor<bool?> IsShifted { get; }
        IDataAccessor<int?> PhaseShift { get; }
        IDataAccessor<EStartupSyncMode?> StartupSyncMode { get; }
    }

    public interface IBusCfgCrcSettings : IEntity<IBusCfgCrcSettingsData, IBusCfgCrcSettingsRelations> { }
    public interface IBusCfgCrcSettingsData : IElementData
    {
        IDataAccessor<string> CrcHeaderFilePath { get; }
        IDataAccessor<string> FrameIdFilePath { get; }
        IDataAccessor<string> IncludePath { get; }
        IDataAccessor<bool?> IsCrcHeaderFilePathRelativeIfPossible { get; }
        IDataAccessor<bool?> IsFrameIdFilePathRelativeIfPossible { get; }
        IDataAccessor<bool?> IsIncludePathRelativeIfPossible { get; }
    }
    public interface IBusCfgCrcSettingsRelations
    {
        Relation IsParentOfBusCfgCrcAlgorithm { get; }
    }

    public interface IBusCfgCrcAlgorithm : IEntity<IBusCfgCrcAlgorithmData, INoRelations> { }
    public interface IBusCfgCrcAlgorithmData : IElementData
    {
        IDataAccessor<int?> Index { get; }
        IDataAccessor<bool?> IsUsed { get; }
        IDataAccessor<string> Name { get; }
    }

    public interface IBusCfgProjectSettings : IEntity<IBusCfgProjectSettingsData, IBusCfgProjectSettingsRelations> { }
    public interface IBusCfgProjectSettingsData : IElementData
    {
        IDataAccessor<bool?> ArePhysicalDataTypesDeduced { get; }
        IDataAccessor<uint?> AutomaticComDeliverTaskOffsetShift { get; }
        IDataAccessor<EBufferTransmissionMode?> BufferTransmissionMode { get; }
        IDataAccessor<uint?> ConfigurationId { get; }
        IDataAccessor<uint?> DefaultGlobalTransmissionMode { get; }
        IDataAccessor<string> PhysicalBusAccessAlias { get; }
        IDataAccessor<EPhysicalDataTypeConversionLayer?> PhysicalDataTypeConversionLayer { get; }
        IDataAccessor<bool?> PreparedForMultipleBussesOnCN { get; }
        IDataAccessor<bool?> SaveRelativeCommunicationClusterPath { get; }
        IDataAccessor<bool?> UseFillBits { get; }
    }
    public interface IBusCfgProjectSettingsRelations
    {
        Relation IsParentOfBusCfgCrcSettings { get; }
        Relation IsParentOfBusCfgECUMembership { get; }
    }
}
