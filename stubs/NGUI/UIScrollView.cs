// Stand-in for NGUI (not available here): UIScrollView, moving its content.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
    }
}
