// Stand-in for NGUI (not available here): UIButton, keeping whether the button can be pressed.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}
