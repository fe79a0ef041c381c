using UnityEngine;

/// <summary>
/// Scrolls the 2D camera up and down while the pointer is dragged. A drag of more than DragThreshold
/// pixels counts as scrolling until the next press, so its release is not a tap.
/// </summary>
public class Camera2D : MonoBehaviour
{
    public float DragThreshold = 15f;

    // Set while the camera is moved to the idol room; dragging is ignored meanwhile.
    public bool IsClickGoHome = false;

    private bool isDown = false;
    private bool isScrolling = false;
    private Vector3 pressPos;
    private Vector3 lastPos;

    public bool IsScrolling()
    {
        return isScrolling;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            isDown = true;
            isScrolling = false;
            pressPos = Input.mousePosition;
            lastPos = pressPos;
        }

        if (isDown && !IsClickGoHome)
        {
            Vector3 mousePos = Input.mousePosition;
            if ((mousePos - pressPos).magnitude > DragThreshold)
            {
                isScrolling = true;
            }

            if (isScrolling && mousePos != lastPos)
            {
                // The world moves with the pointer, so the camera moves the other way.
                Vector3 worldLast = Camera.main.ScreenToWorldPoint(lastPos);
                Vector3 worldNow = Camera.main.ScreenToWorldPoint(mousePos);
                Vector3 pos = transform.localPosition;
                pos.y -= worldNow.y - worldLast.y;
                transform.localPosition = pos;
            }
            lastPos = mousePos;
        }

        if (Input.GetMouseButtonUp(0))
        {
            isDown = false;
        }
    }
}
