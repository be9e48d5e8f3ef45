// Namespaces the files import that supply nothing used (a type makes one visible to other assemblies)
namespace UniversalStorageV4Xml { }
namespace UniversalStorageV4.Structures { internal static class NamespaceMarker { } }
namespace UniversalStorageV4.Data { internal static class NamespaceMarker { } }
