/*
 * Lists the skins of the player's current idol group in a reusable grid and handles equipping and
 * buying them. Setup finds the group from the stat's IdolID, then the boost and shape tables,
 * builds one IdolSkinElementData per skin, and gives each skin cell the equip and buy handlers.
 * Both handlers change player state through the controller and then redraw every cell, since each
 * cell reads its equipped, owned and affordable state from the stats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ManagementSkinPanel : UIElement
{
    public UIReuseGrid Grid;

    [Space(10)]
    [Header("[Fixed Label]")] 
    public UILabel SkinDescription;

    public void Setup()
    {
        IdolGroupInfoTable groupInfoTable = controller.GetDataTable(TableDataID.IdolGroupInfo) as IdolGroupInfoTable;
        IdolGroupInfo groupInfo = groupInfoTable.GetData(controller.GetStat().IdolID) as IdolGroupInfo;

        if (groupInfo == null)
        {
            Debug.LogError("IdolGroupInfo Not Found!!");
            return;
        }

        BoostInfoTable boostInfoTable = controller.GetDataTable(TableDataID.BoostInfo) as BoostInfoTable;

        if (boostInfoTable == null)
        {
            Debug.LogError("BoostInfoTable Not Found!!");
            return;
        }

        IdolShapeInfoTable idolShapeTable = controller.GetDataTable(TableDataID.IdolShapeInfo) as IdolShapeInfoTable;

        if (idolShapeTable == null)
        {
            Debug.LogError("IdolShapeInfoTable Not Found!!");
            return;
        }
        
        // If the group has no skin rows, the method returns before ClearItem, leaving any earlier
        // list in place.
        List<IdolShapeInfo> shapeInfos = idolShapeTable.GetShape(groupInfo.ID);

        if (shapeInfos == null || shapeInfos.Count <= 0)
            return;

        // Clearing first keeps a repeated Setup from duplicating entries.
        this.Grid.ClearItem();

        for (int i = 0; i < shapeInfos.Count; i++)
        {
            // IDolSkin
            IdolSkinElementData elementData = new IdolSkinElementData(groupInfo, shapeInfos[i], boostInfoTable, controller);
            elementData.Index = i;
            // add
            this.Grid.AddItem(elementData);
        }

        UIReuseScrollViewCell[] wins = this.Grid.GetCellList();

        if (wins == null)
            return;

        for (int i = 0; i < wins.Length; i++)
        {
            IdolSkinElementWin win = wins[i] as IdolSkinElementWin;

            if (win != null)
            {
                win.Init(this.OnSelctSkin, this.OnBuySkin);
            }
        }

        this.Grid.UpdateAllCellData();
    }

    /// <summary>
    /// Equipping is skipped when the skin is already equipped or not owned, so a select on a locked
    /// cell changes nothing.
    /// </summary>
    private void OnSelctSkin(int selectSkinId)
    {
        if (controller.GetStat().NowIdolSkinID == selectSkinId)
            return;

        if (!controller.GetStat().GetHaveSkinsID().Contains(selectSkinId))
            return;

        IdolGroupInfoTable groupInfoTable = controller.GetDataTable(TableDataID.IdolGroupInfo) as IdolGroupInfoTable;
        IdolGroupInfo groupInfo = groupInfoTable.GetData(controller.GetStat().IdolID) as IdolGroupInfo;

        IdolShapeInfoTable idolShapeTable = controller.GetDataTable(TableDataID.IdolShapeInfo) as IdolShapeInfoTable;
        IdolShapeInfo shapeInfo = idolShapeTable.GetData(selectSkinId) as IdolShapeInfo;

        // The NPC manager swaps the idol's skin in the special idol room floor, receiving that
        // floor and its transform along with the stat, group and skin rows.
        controller.GetNPCManager().ChangeIdolSkin(controller.GetStat(), controller.GetFloor(Constants.SpecialFloorIdolRoom), controller.GetFloor(Constants.SpecialFloorIdolRoom).transform, groupInfo, shapeInfo);
        
        // Redrawing lets every cell re-read the equipped and owned state from the stats.
        this.Grid.UpdateAllCellData();
    }

    private void OnBuySkin(IdolShapeInfo skinInfo)
    {
        double diamond = controller.GetStat().GetMoney(MoneyType.Diamond);

        // Unaffordable or already owned skins return before the confirm window opens. Diamonds are
        // deducted and the ID recorded only in the confirm callback.
        if (diamond < skinInfo.Price)
            return;

        if (controller.GetStat().GetHaveSkinsID().Contains(skinInfo.ID))
            return;

        owner.OpenCommonWindow<CommonBuyWin>(WinNames.CommonBuyWin, 
            (window) =>
            {
                window.SetSprite(CommonBuyWin.ItemType.Skin, skinInfo.ResIconName);
                window.SetMoneyIcon((PaymentType)skinInfo.PaymentType, skinInfo.Price);
                
                // boost
                var boostTable = controller.GetDataTable(TableDataID.BoostInfo) as BoostInfoTable;
                var boost = boostTable.GetData(skinInfo.BoostID) as BoostInfo;

                window.ItemNameLabel.text = controller.GetStringInfoText(skinInfo.SkinNameStringKey);
                // String 39 is formatted with the boost as a multiplier and the price, so Rate 200
                // and price 500 pass 2 and 500.
                window.DescriptionLabel.text = string.Format(controller.GetStringInfoText(39), (boost.Rate * 0.01f), skinInfo.Price);
            },
            () =>
            {
                // 돈 빠져나가고
                controller.GetStat().AddMoney(MoneyType.Diamond, -skinInfo.Price);

                // 소유하고있는 리스트에 skin ID를 추가해준다
                controller.GetStat().AddHaveSkinsID(skinInfo.ID);

                SocialService.LogAnalytics("Unlock_IdolSkin", "Unlock", skinInfo.ID);

                // refresh
                Grid.UpdateAllCellData();
            }, null);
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
        this.SkinDescription.text = controller.GetStringInfoText(38);
    }

    #endregion
}
