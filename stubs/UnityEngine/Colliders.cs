// Stand-in for the Unity engine (not available here): 2D colliders — a rectangle at the object's position (offset and size in world units).
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }
}
