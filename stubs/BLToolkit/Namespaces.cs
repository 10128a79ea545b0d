// Stand-in for BLToolkit namespaces that SolroNor files import with `using` but take nothing from
// (BLToolkit, BLToolkit.Common, BLToolkit.EditableObjects, BLToolkit.Reflection.Emit, BLToolkit.ServiceModel,
// BLToolkit.TypeBuilder): a namespace needs a type to exist, so each holds one internal marker.
namespace BLToolkit { internal static class NamespaceMarker { } }
namespace BLToolkit.Common { internal static class NamespaceMarker { } }
namespace BLToolkit.EditableObjects { internal static class NamespaceMarker { } }
namespace BLToolkit.Reflection.Emit { internal static class NamespaceMarker { } }
namespace BLToolkit.ServiceModel { internal static class NamespaceMarker { } }
namespace BLToolkit.TypeBuilder { internal static class NamespaceMarker { } }
