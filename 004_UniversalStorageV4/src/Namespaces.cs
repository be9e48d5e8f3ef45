// Namespaces that 001 imports and that supply nothing used (a type makes one visible to other assemblies)
namespace UniversalStorageV4.Structures { internal static class NamespaceMarker { } }
namespace UniversalStorageV4.Data { internal static class NamespaceMarker { } }
