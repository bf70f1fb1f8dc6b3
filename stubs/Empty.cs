// Stand-in for Facebook SDK (Facebook.Unity) and OPToolkit (OPToolkit.Coroutines): only their namespaces are used; an internal marker type keeps each namespace in the assembly.
namespace Facebook.Unity { internal static class Marker { } }
namespace OPToolkit.Coroutines { internal static class Marker { } }
