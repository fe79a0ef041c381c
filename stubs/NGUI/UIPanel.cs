// Stand-in for NGUI (not available here): UIPanel, the area that draws its widgets.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;

    /// <summary>
    /// The panel does not clip, so it sees the whole screen.
    /// </summary>
    public Vector2 GetViewSize()
    {
        return new Vector2(Screen.width, Screen.height);
    }
}
