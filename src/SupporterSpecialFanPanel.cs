/*
 * Lists the special fan rewards in a reusable grid and carries out their crystal purchases. Setup
 * creates one data entry for each row of the special fan category, binds OnBuyFan to every created
 * cell and redraws the grid. OnBuyFan opens a confirmation window whose confirm action deducts the
 * crystal price, records the reward ID as bought, plays the unlock sound, logs the unlock and
 * redraws every cell.
 */
using System.Collections.Generic;
using UnityEngine;

public class SupporterSpecialFanPanel : UIElement
{
    public UIReuseGrid Grid;

    #region Labels
    [Space(10f)]
    [Header("[Fixed Label]")]
    public UILabel FanDesc;
    #endregion

    public void Setup()
    {
        EventNPCRewardInfoTable table = controller.GetDataTable(TableDataID.EventNPCRewardInfo) as EventNPCRewardInfoTable;
        if (table == null)
        {
            Debug.LogError("EventNPCRewardInfoTable Not Found!!");
            return;
        }

        List<EventNPCRewardInfo> npcRewardInfoList = table.GetCategory((int)NPCCategory.SPECIAL_FAN);
        if (npcRewardInfoList == null || npcRewardInfoList.Count <= 0)
        {
            return;
        }

        // Reached only when the category has rows; an empty category leaves the previous grid
        // contents in place.
        Grid.ClearItem();

        for (int i = 0; i < npcRewardInfoList.Count; i++)
        {
            SupportFanElementData data = new SupportFanElementData(npcRewardInfoList[i], controller);
            data.Index = i;
            Grid.AddItem(data, false);
        }
        // Handlers are bound after all items are added, because the cell list is read from the
        // filled grid.
        UIReuseScrollViewCell[] list = Grid.GetCellList();
        if (list == null)
        {
            return;
        }

        for (int i = 0; i < list.Length; i++)
        {
            SupportFanElementWin element = list[i] as SupportFanElementWin;
            if (element != null)
            {
                element.Init(OnBuyFan);
            }
        }
        Grid.UpdateAllCellData();
    }

    void OnBuyFan(EventNPCRewardInfo npcRewardInfo)
    {
        // A reward already in the bought list or priced above the current crystals returns before
        // any window opens.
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
            // The first callback fills the confirmation window; this second one runs the purchase
            // after it is confirmed.
            controller.GetStat().AddMoney(MoneyType.Diamond, -npcRewardInfo.Price);
            controller.GetStat().AddBuyRewardNPCID(npcRewardInfo.ID);

            SoundService.Instance.PlayFx("npc_unlock");
            SocialService.LogAnalytics("Unlock_SpecialFan", "Unlock", npcRewardInfo.ID);

            // Redrawing all cells updates every buy button as well, since each button depends on
            // the reduced crystal balance.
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
        FanDesc.text = controller.GetStringInfoText(55);
    }
}
