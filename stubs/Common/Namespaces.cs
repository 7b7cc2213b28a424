// Stand-in for namespaces of the product's other assemblies that the tool names in `using` lines but
// takes no type from. A namespace reaches another assembly only through a type, so each holds a marker.
namespace torneTec.Uld.GenericDataAccess { internal class CommonMarker { } }
namespace torneTec.Uld.Common.Interfaces { internal class CommonMarker { } }
namespace torneTec.MD.Provider { internal class CommonMarker { } }
namespace torneTec.DataAccessHelpers { internal class CommonMarker { } }
namespace TorneTec.ECU.Blueprint.Helpers { internal class CommonMarker { } }
namespace TorneTec.ECU.Blueprint.Technology.FlexRay.Data { internal class CommonMarker { } }
namespace TorneTec.ECU.Blueprint.Communication.Protocol.Interfaces { internal class CommonMarker { } }
namespace TorneTec.ECU.Blueprint.Communication.Bus.FlexRay { internal class CommonMarker { } }
namespace TorneTec.Common.MetaModel.Core { internal class CommonMarker { } }
namespace CmnDsConfigurationInterfaces.Interfaces { internal class CommonMarker { } }
namespace CMN_DS.Interfaces.Common { internal class CommonMarker { } }
namespace torneTec.FlexRayMM.DataManager.Interfaces { internal class CommonMarker { } }
