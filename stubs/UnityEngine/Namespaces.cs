// Stand-in for the Unity engine (not available here): the namespaces UnityEngine.UI and
// UnityEngine.Networking. The game's scripts import them but use none of their types, so each
// holds only an empty internal class that makes the namespace exist.
namespace UnityEngine.UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Networking
{
    internal static class NamespaceMarker
    {
    }
}
