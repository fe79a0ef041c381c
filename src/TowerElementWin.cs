/*
 * Holds one row of building buttons and maps each button slot to a building table ID. AddData
 * records the ID for a slot and writes a debug label. The four click handlers call Change with
 * slots 0 to 3, and Change passes the recorded ID to the stored callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerElementWin : UIElement
{
    public List<UISprite> Elements;
    public List<UIButton> ElementsButtons;
    public List<UILabel> TestLabel;
    private System.Action<int> callback;
    private Dictionary<int, int> tableIDs = new Dictionary<int, int>();
    private int tableID = Constants.InvalidID;

    public void AddData(Sprite icon,int buildingTableID, int index, string name, System.Action<int> clickCallback)
    {
        // Slots beyond the sprite list are ignored; TestLabel must be at least as long for every
        // index that is kept.
        if(Elements.Count <= index)
        {
            return;
        }

        if(!tableIDs.ContainsKey(index))
        {
            tableIDs.Add(index, buildingTableID);
        }
        else
        {
            tableIDs[index] = buildingTableID;
        }

        this.tableID = buildingTableID;

        TestLabel[index].text = tableID.ToString() + " : " + index.ToString() + " " + name;
        // Each call replaces the callback, so the last one added serves every slot.
        callback = clickCallback;
    }

    public void Btn1Click()
    {
        Change(0);
    }

    public void Btn2Click()
    {
        Change(1);
    }

    public void Btn3Click()
    {
        Change(2);
    }

    public void Btn4Click()
    {
        Change(3);
    }

    public void Change(int index)
    {
        if (callback != null)
        {
            if (tableIDs.ContainsKey(index))
            {
                callback(tableIDs[index]);
                Debug.LogFormat("click {0}", tableID);
            }
        }
    }

    public override void Refresh()
    {
    }

    public override void ChangeLanauge(LanguageType type)
    {
        if (controller == null)
        {
            return;
        }
        controller.GetStringInfoText(0);
    }
}
