// Stand-in for the Unity engine (not available here): Physics2D.Raycast as a point test against the active BoxCollider2D rectangles.
namespace UnityEngine
{
    public struct Ray2D
    {
        public Vector2 origin;
        public Vector2 direction;

        public Ray2D(Vector2 origin, Vector2 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        // Rounding of the screen-to-world mapping is allowed for at the rectangle's edges.
        const float Tolerance = 0.001f;

        // The enabled BoxCollider2D on an active object whose rectangle (position + offset, size) holds the
        // origin; where rectangles overlap, the one whose centre is nearest.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float best = float.MaxValue;
            foreach (GameObject go in PlayerLoop.LiveObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (BoxCollider2D box in go.GetComponents<BoxCollider2D>())
                {
                    if (!box.enabled)
                        continue;
                    Vector2 centre = (Vector2)go.transform.position + box.offset;
                    float dx = System.Math.Abs(origin.x - centre.x);
                    float dy = System.Math.Abs(origin.y - centre.y);
                    if (dx > box.size.x * 0.5f + Tolerance || dy > box.size.y * 0.5f + Tolerance)
                        continue;
                    float distance = dx * dx + dy * dy;
                    if (distance < best)
                    {
                        best = distance;
                        hit.collider = box;
                    }
                }
            }
            return hit;
        }
    }
}
