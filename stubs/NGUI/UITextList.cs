// Stand-in for NGUI (not available here): UITextList, lines of text shown one under another on a label.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
    public UILabel textLabel;

    List<string> lines = new List<string>();

    public void Add(string text)
    {
        lines.Add(text);
        UpdateLabel();
    }

    public void Clear()
    {
        lines.Clear();
        UpdateLabel();
    }

    void UpdateLabel()
    {
        if (textLabel != null)
            textLabel.text = string.Join("\n", lines);
    }
}
