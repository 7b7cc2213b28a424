// Stand-in for namespaces of the data layer that the tool names in `using` lines but takes no type from.
namespace TorneTec.Hbc.ECUBuilder.Data { internal class NamespaceMarker { } }
namespace TorneTec.Hbc.Data.Interfaces.Helpers { internal class NamespaceMarker { } }
namespace torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.FlexRay { internal class NamespaceMarker { } }
namespace torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.BusDataModelSupporter { internal class NamespaceMarker { } }
