/// <summary>
/// Row data for one reward NPC in a reusable scroll list, carrying the reward info and the
/// controller the cell uses to localize and price it; Index is the list position.
/// </summary>
public class IdolPetElementData : IReuseCellData
{
    int _index;

    public UIController Controller;
    public EventNPCRewardInfo NpcRewardInfo;

    public IdolPetElementData(EventNPCRewardInfo npcRewardInfo, UIController controller)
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
