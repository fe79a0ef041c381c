// Stand-in for the Unity engine (not available here): Camera — one 2D mapping: world = (screen - screen centre) / pixels per unit + camera position,
// with Screen.height / (2 * orthographicSize) pixels per unit.
namespace UnityEngine
{
    /// <summary>
    /// Camera rotation, projection mode, field of view and viewport rect are all ignored, so these
    /// mappings agree with Unity's only for an unrotated orthographic camera drawing to the whole
    /// screen.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        // The enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in PlayerLoop.LiveObjects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy)
                        continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled)
                        return cam;
                }
                return null;
            }
        }

        float PixelsPerUnit
        {
            get { return Screen.height / (2f * orthographicSize); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float ppu = PixelsPerUnit;
            return new Vector3((position.x - Screen.width * 0.5f) / ppu + cam.x, (position.y - Screen.height * 0.5f) / ppu + cam.y, cam.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float ppu = PixelsPerUnit;
            return new Vector3((position.x - cam.x) * ppu + Screen.width * 0.5f, (position.y - cam.y) * ppu + Screen.height * 0.5f, position.z - cam.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
        }
    }
}
