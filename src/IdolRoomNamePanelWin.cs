/*
 * Name tag for the idol room that shows a given name and, on each Refresh, moves itself over a
 * world anchor. It converts the anchor from the main camera's viewport into the UI camera's world
 * space.
 */
using UnityEngine;

public class IdolRoomNamePanelWin : MonoBehaviour
{
    public UILabel Name;
    public Transform AttachPos;

    public void SetIdolName(string name)
    {
        if (this.Name == null)
            return;
        
        Name.text = name;        
    }

    public void Refresh()
    {
        // Does nothing without both an anchor and a label, so the tag stays where it was.
        if (this.AttachPos == null || this.Name == null)
            return;

        Vector3 target = Camera.main.WorldToViewportPoint(this.AttachPos.position);
        Vector3 p = UICamera.mainCamera.ViewportToWorldPoint(target);
        gameObject.transform.position = p;
    }
}
