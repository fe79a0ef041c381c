// Stand-in for the Unity engine (not available here): LayerMask, the names of the built-in layers.
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        // The layer's index, or -1 for a name that is no layer.
        public static int NameToLayer(string layerName)
        {
            return layerName == null ? -1 : System.Array.IndexOf(layerNames, layerName);
        }
    }
}
