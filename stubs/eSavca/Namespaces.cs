// Stand-in for the maker's library (eSavca): namespaces the game names only in `using` lines.
namespace eSavca.Observer.EventComponents { internal static class NamespaceMarker { } }
namespace eSavca.Observer.Achiev { internal static class NamespaceMarker { } }
namespace eSavca.EventSystem.ManagerBase { internal static class NamespaceMarker { } }
namespace eSavca.Utils.Helper { internal static class NamespaceMarker { } }
namespace eSavca.Utils.Extensions { internal static class NamespaceMarker { } }
namespace eSavca.Utils.Behaviours { internal static class NamespaceMarker { } }
namespace eSavca.Utils.Except { internal static class NamespaceMarker { } }
namespace eSavca.Utils.Constants { internal static class NamespaceMarker { } }
namespace eSavca.Utils.Commons { internal static class NamespaceMarker { } }
namespace eSavca.LogUtils { internal static class NamespaceMarker { } }
namespace eSavca.Staterr { internal static class NamespaceMarker { } }
namespace eSavca.Temporiser { internal static class NamespaceMarker { } }
namespace eSavca.Mobile { internal static class NamespaceMarker { } }
namespace eSavca.Loger { internal static class NamespaceMarker { } }
namespace eSavca.Data { internal static class NamespaceMarker { } }
