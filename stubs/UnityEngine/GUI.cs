// Stand-in for the Unity engine (not available here): IMGUI (GUI, GUIStyle, GUIContent, GUISkin).
// Nothing is drawn; GUI.Button is true in the frame the host presses a button with that label.
namespace UnityEngine
{
    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return EngineHost.PressedGuiLabel != null && EngineHost.PressedGuiLabel == text;
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }

    public class GUISkin : Object
    {
        public GUIStyle button { get; } = new GUIStyle();
        public GUIStyle textArea { get; } = new GUIStyle();
    }

    public class GUIContent
    {
        public string text;

        public GUIContent(string text)
        {
            this.text = text;
        }
    }

    public class GUIStyle
    {
        // 0 means the font's own size, taken here as 13 pixels.
        public int fontSize;

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
        }

        // Height of the text wrapped to the width: lines times the line height, with a character
        // taken as half the font size wide and a line as 1.2 times its height.
        public float CalcHeight(GUIContent content, float width)
        {
            float size = fontSize > 0 ? fontSize : 13;
            int perLine = System.Math.Max(1, (int)(width / (size * 0.5f)));
            int lines = 0;
            foreach (string line in (content.text ?? "").Split('\n'))
                lines += System.Math.Max(1, (line.Length + perLine - 1) / perLine);
            return lines * size * 1.2f;
        }
    }
}
