// Namespaces the files import that supply nothing used
namespace TypeSwitchExtensions { }
namespace UniversalDataV4.DataStructures { }
namespace UniversalDataV4.Items { }
namespace UniversalDataV4.Resources { }
namespace UniversalDataV4.Snippets { }
