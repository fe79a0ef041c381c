/*
 * Carries one food truck reward row and the UI controller to a reusable scroll cell. The panel
 * sets Index to the row's list position.
 */
using UnityEngine;

public class SupportTruckElementData : IReuseCellData
{
    private int _index = 0;
    public EventNPCRewardInfo NpcRewardInfo;
    public UIController Controller;

    public SupportTruckElementData(EventNPCRewardInfo npcRewardInfo, UIController controller)
    {
        Controller = controller;
        NpcRewardInfo = npcRewardInfo;
    }

    public int Index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;
        }
    }
}
