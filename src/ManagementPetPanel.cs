/*
 * Lists the pet NPC rewards in a reusable grid and handles buying them with diamonds. Setup
 * rebuilds the grid from the PET category of the event NPC reward table, gives each pet cell the
 * OnBuyPet handler and fills the cells. Buying goes through the shared confirm window, and only
 * its confirm callback spends the diamonds, records ownership and refreshes the grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ManagementPetPanel : UIElement
{
    public UIReuseGrid Grid;

    [Space(10)]
    [Header("[Fixed Label]")] 
    public UILabel PetDescription;

    public void Setup()
    {
        EventNPCRewardInfoTable npcTable = controller.GetDataTable(TableDataID.EventNPCRewardInfo) as EventNPCRewardInfoTable;

        if (npcTable == null)
        {
            Debug.LogError("EventNPCRewardInfoTable Not Found!!");
            return;
        }

        List<EventNPCRewardInfo> npcInfos = npcTable.GetCategory((int)NPCCategory.PET);

        // An empty category returns before ClearItem, so an earlier list stays in the grid.
        if (npcInfos == null || npcInfos.Count <= 0)
            return;

        this.Grid.ClearItem();

        // collector...
        for (int i = 0; i < npcInfos.Count; i++)
        {
            IdolPetElementData elementData = new IdolPetElementData(npcInfos[i], controller);
            elementData.Index = i;
            this.Grid.AddItem(elementData);
        }

        UIReuseScrollViewCell[] wins = this.Grid.GetCellList();

        if (wins == null)
            return;

        for (int i = 0; i < wins.Length; i++)
        {
            IdolPetElementWin win = wins[i] as IdolPetElementWin;

            if (win != null)
            {
                win.Init(OnBuyPet);
            }
        }

        this.Grid.UpdateAllCellData();
    }

    void OnBuyPet(EventNPCRewardInfo npcRewardInfo)
    {
        // Owned pets and prices above the diamond balance are rejected before the confirm window
        // opens. For example, a price of 300 with 250 diamonds does nothing.
        if (controller.GetStat().GetBuyRewardNPCID().Contains(npcRewardInfo.ID))
            return;

        double diamond = controller.GetStat().GetMoney(MoneyType.Diamond);

        if (diamond < npcRewardInfo.Price)
            return;

        // The first callback fills the window's icon, price and texts, with string 67 formatted
        // with the price. The second callback runs on confirm, and null is passed as the third.
        owner.OpenCommonWindow<CommonBuyWin>(WinNames.CommonBuyWin, (window) =>
            {
                window.SetSprite(CommonBuyWin.ItemType.Npc, npcRewardInfo.UIIconName);
                window.SetMoneyIcon((PaymentType)npcRewardInfo.PaymentType, npcRewardInfo.Price);
                window.ItemNameLabel.text = controller.GetStringInfoText(npcRewardInfo.NpcNameStringKey);
                window.DescriptionLabel.text = string.Format(controller.GetStringInfoText(67), npcRewardInfo.Price);
            },
            () =>
            {
                // 돈 빠져나가고
                controller.GetStat().AddMoney(MoneyType.Diamond, -npcRewardInfo.Price);

                // 소유하고있는 리스트에 NPC ID를 추가해준다
                controller.GetStat().AddBuyRewardNPCID(npcRewardInfo.ID);

                // sound
                SoundService.Instance.PlayFx("npc_unlock");

                // Analytics are logged with the pet's ID before the grid is redrawn to show the
                // new ownership.
                SocialService.LogAnalytics("Unlock_SupportWand", "Unlock", npcRewardInfo.ID);

                // refresh
                Grid.UpdateAllCellData();
            },null);
    }

    #region override function...

    public override void Refresh()
    {
    }

    public override void ChangeLanauge(LanguageType type)
    {
        if (controller == null)
            return;

        this.SetupFixedLabel();
    }

    private void SetupFixedLabel()
    {
        this.PetDescription.text = controller.GetStringInfoText(40);
    }

    #endregion
}
