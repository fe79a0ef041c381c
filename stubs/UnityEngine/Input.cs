// Stand-in for the Unity engine (not available here): Input — the pointer and keys that the host sets for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        static bool pointerDown;
        static bool pointerUp;
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 can ever report a press here, whereas Unity also reports the right (1)
            // and middle (2) buttons.
            return button == 0 && pointerDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && pointerUp;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        internal static void SetPointer(Vector3 screenPosition, bool down, bool up)
        {
            mousePosition = screenPosition;
            pointerDown = down;
            pointerUp = up;
        }

        internal static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        // The one-frame flags end with the frame.
        internal static void EndFrame()
        {
            pointerDown = false;
            pointerUp = false;
            keysDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            mousePosition = Vector3.zero;
            multiTouchEnabled = false;
        }
    }
}
