// Stand-in for the Unity engine (not available here): Renderer and SpriteRenderer. Nothing is
// drawn; a renderer keeps its sprite and its sorting order.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        // The sprite's size in world units, at the 100 pixels per unit that sprites are made with.
        public Vector2 size
        {
            get { return sprite == null ? new Vector2(0f, 0f) : new Vector2(sprite.rect.width / 100f, sprite.rect.height / 100f); }
        }
    }
}
