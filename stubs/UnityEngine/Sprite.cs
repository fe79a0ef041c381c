// Stand-in for the Unity engine (not available here): Sprite, a rectangle of a texture.
namespace UnityEngine
{
    public class Sprite : Object
    {
        // Pixels of the texture that the sprite covers; zero for a placeholder of missing art.
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.rect = rect;
            return sprite;
        }
    }
}
