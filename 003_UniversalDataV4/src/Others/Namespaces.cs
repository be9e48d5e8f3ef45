// Namespaces the files import that supply nothing used
namespace TypeSwitchExtensions { }
namespace UniversalDataV4.DataStructures { }
