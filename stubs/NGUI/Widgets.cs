// Stand-in for NGUI (not available here): the widgets the game sets and reads (UIWidget, UILabel, UISprite, UITexture).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    /// <summary>
    /// Sizes the widget to the pixels of its art; there is no art here, so the size stays.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
    }

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    /// <summary>
    /// Bottom-left, top-left, top-right, bottom-right, around the centre of the widget.
    /// </summary>
    public Vector3[] worldCorners
    {
        get
        {
            Vector3 p = transform.position;
            float w = width * 0.5f;
            float h = height * 0.5f;
            return new Vector3[] {
                new Vector3(p.x - w, p.y - h, p.z),
                new Vector3(p.x - w, p.y + h, p.z),
                new Vector3(p.x + w, p.y + h, p.z),
                new Vector3(p.x + w, p.y - h, p.z)
            };
        }
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}
