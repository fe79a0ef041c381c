// Stand-in for NGUI (not available here): UICamera, the camera that sends pointer events to the widgets.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public GameObject last;
        public GameObject pressed;
        public bool touchBegan;
    }

    static List<UICamera> list = new List<UICamera>();

    /// <summary>
    /// The touch being handled while an event is sent; null outside of one.
    /// </summary>
    public static MouseOrTouch currentTouch;

    /// <summary>
    /// Receives the events that no widget takes.
    /// </summary>
    public static GameObject fallThrough;

    /// <summary>
    /// The widget under the pointer, if any.
    /// </summary>
    public static GameObject hoveredObject;

    public static bool isOverUI
    {
        get { return hoveredObject != null && hoveredObject != fallThrough; }
    }

    /// <summary>
    /// The Camera of the first active UICamera.
    /// </summary>
    public static Camera mainCamera
    {
        get { return list.Count > 0 ? list[0].GetComponent<Camera>() : null; }
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}
