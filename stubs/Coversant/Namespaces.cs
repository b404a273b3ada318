// Stand-in for namespaces of the Coversant SoapBox XMPP library that callers import but take no type from.
namespace Coversant.SoapBox.MetaData { internal static class NamespaceMarker { } }
namespace Coversant.SoapBox.Types { internal static class NamespaceMarker { } }
namespace Coversant.Types.Products { internal static class NamespaceMarker { } }
