// Engine stand-in (Unity is not rebuilt): placeholder, filled in by the engine stand-in work.
namespace UnityEngine
{
    internal static class Placeholder { }
}
