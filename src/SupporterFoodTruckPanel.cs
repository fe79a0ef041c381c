/*
 * Lists the food truck rewards in a reusable grid and carries out their crystal purchases. Setup
 * creates one cell data object for each row of the food truck category and gives every created
 * cell OnBuyTruck as its buy handler. It then redraws all cells. OnBuyTruck opens a confirmation
 * window; on confirm it takes the price in crystals, records the reward ID as bought and redraws
 * the grid so that locks and buttons show the new state.
 */
using System.Collections.Generic;
using UnityEngine;

public class SupporterFoodTruckPanel : UIElement
{
    public UIReuseGrid Grid;

    #region Labels
    [Space(10f)]
    [Header("[Fixed Label]")]
    public UILabel TruckDesc;
    #endregion

    public void Setup()
    {
        EventNPCRewardInfoTable table = controller.GetDataTable(TableDataID.EventNPCRewardInfo) as EventNPCRewardInfoTable;
        if (table == null)
        {
            Debug.LogError("SupporterFoodTruck EventNPCRewardInfoTable Not Found!!");
            return;
        }

        List<EventNPCRewardInfo> npcRewardInfoList = table.GetCategory((int)NPCCategory.FOOD_TRUCK);
        // With no rows the method returns before ClearItem, so the grid keeps whatever it already
        // held.
        if (npcRewardInfoList == null || npcRewardInfoList.Count <= 0)
        {
            return;
        }

        Grid.ClearItem();
        
        for (int i = 0; i < npcRewardInfoList.Count; i++)
        {
            SupportTruckElementData data = new SupportTruckElementData(npcRewardInfoList[i], controller);
            data.Index = i;
            Grid.AddItem(data, false);
        }
        // Cells exist only after AddItem, so handlers are attached here, and the cells are drawn
        // last with UpdateAllCellData.
        UIReuseScrollViewCell[] list = Grid.GetCellList();
        if (list == null)
        {
            return;
        }

        for (int i = 0; i < list.Length; i++)
        {
            SupportTruckElementWin element = list[i] as SupportTruckElementWin;
            if (element != null)
            {
                element.Init(OnBuyTruck);
            }
        }
        Grid.UpdateAllCellData();
    }

    void OnBuyTruck(EventNPCRewardInfo npcRewardInfo)
    {
        // Repeats the cell's checks, so an already bought reward or a balance below the price
        // opens no window.
        bool isUnlock = controller.GetStat().GetBuyRewardNPCID().Contains(npcRewardInfo.ID);
        if (isUnlock)
        {
            return;
        }

        double propertyValue = controller.GetStat().GetMoney(MoneyType.Diamond);
        if (propertyValue < npcRewardInfo.Price)
        {
            return;
        }

        owner.OpenCommonWindow<CommonBuyWin>(WinNames.CommonBuyWin, (window) =>
        {
            window.SetSprite(CommonBuyWin.ItemType.Npc, npcRewardInfo.UIIconName);
            window.SetMoneyIcon((PaymentType)npcRewardInfo.PaymentType, npcRewardInfo.Price);
            window.ItemNameLabel.text = controller.GetStringInfoText(npcRewardInfo.NpcNameStringKey);
            window.DescriptionLabel.text = string.Format(controller.GetStringInfoText(67), npcRewardInfo.Price);
        }, () =>
        {
            // The price is subtracted by adding its negative to the crystal balance, and the ID is
            // recorded in the bought list so that cells show the reward as unlocked.
            controller.GetStat().AddMoney(MoneyType.Diamond, -npcRewardInfo.Price);
            controller.GetStat().AddBuyRewardNPCID(npcRewardInfo.ID);

            SoundService.Instance.PlayFx("npc_unlock");
            SocialService.LogAnalytics("Unlock_FoodTruck", "Unlock", npcRewardInfo.ID);

            Grid.UpdateAllCellData();
        });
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
        SetupFixedLabel();
    }

    void SetupFixedLabel()
    {
        TruckDesc.text = controller.GetStringInfoText(55);
    }
}
