// Stand-in for the enums of the FlexRay data model of the product's other assemblies: the enums and
// member names the configuration tool uses (where the tool spells a member in several ways, each
// spelling is here with the same value), and the FIBEX names the matrix import stores.
namespace torneTec.FlexRayMM.FlexRayDataModel.Interfaces
{
    public enum EFrameTriggeringType { Cyclic, Event, CyclicEvent, CyclicSubframe, EventSubframe, CyclicEventSubframe, StaticCyclic, StaticEvent, StaticCyclicEvent, StaticCyclicSubframe, StaticEventSubframe, StaticCyclicEventSubframe }
    public enum EFrameContentType { Data, NetworkManagement, NMOnly, XCP, XCPINFO, StaticXcp, DynamicXcp, XcpFrameDaq, XcpFrameData }
    public enum ERXMembership { Identical, RXPool }
    public enum EDataTypeTypes { Undefined, Raw, Fixed, Physical, PhysicalDataType }
    public enum ECommunciationTaskType { CommunicationTaskTypeDynChannelA, CommunicationTaskTypeDynChannelB, CommunicationTaskTypeDynChannelAB, DAPSctStat1, DAPSctStat2, NMSct }
    public enum EMembershipDirection { RX, TX, MON, ALL }
    public enum EFlexRayKeySlotType { NoKeySlot, KeySlot, LeadingKeySlot, StartupSyncFrame }
    public enum EECUDisableMode { Frame, Buffer }
    public enum EElementType { }
    public enum ESubPDUType { STATIC }
    public enum ETaskType { ApplicationTask, StaticCommunicationTask, DynamicCommunicationTask }
    public enum ESupportedBoardType { t1060, PB100, PB200 }
    public enum EPhysicalDataTypeConversionLayer { }
    public enum EEndianessType { BigEndian, LittleEndian }
    public enum EBufferTransmissionMode { }
    public enum ESystemState { }
    public enum EStartupSyncMode { }
    public enum EIntervalType { CLOSED, OPEN, INFINITE }
    public enum EECUSendingBehavior { }
    public enum ESupportedCCType { CC1, CC2, CC4 }
    public enum ESignalType { }
    public enum EDataTypes { uint8, int8, uint16, int16, uint32, int32, uint64, int64, float32, float64, StringFixed, bytefield, bitfield }
    public enum EDiagnosticAddressType { }
    public enum ECodedToPhysConversionType { IDENTICAL, LINEAR, SCALELINEAR, TEXTTABLE, SCALELINEARANDTEXTTABLE, TABNOINTP, FORMULA }
}
