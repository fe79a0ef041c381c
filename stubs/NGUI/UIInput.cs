// Stand-in for NGUI (not available here): UIInput, a text field that shows its value on its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;

    string mValue = string.Empty;

    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value;
            if (label != null)
                label.text = value;
        }
    }
}
