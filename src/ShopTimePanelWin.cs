/*
 * Builds the time-jump tab by pairing time entries from the shop table two per row into
 * ShopTimeElementData, which ShopTimeElementWin cells draw in a reusable grid. Each entry sells
 * ItemValue days of income, valued as the current building's GetDPS result times the seconds in
 * those days, and paid for with Price diamonds. Cells show that cash value and enable buying only
 * when diamonds cover Price. Clicks go through the Init callback to the panel, which confirms in a
 * common buy window before exchanging diamonds for money.
 */
using System;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;

/// <summary>
/// Row data: left and right entries plus the controller. RightShopInfo is null on the last row of
/// an odd count.
/// </summary>
public class ShopTimeElementData : IReuseCellData
{
    #region Variables
    private int _index;

    public UIController Controller;
    public ShopInfo LeftShopInfo;
    public ShopInfo RightShopInfo;

    public TierInfoTable TierTable = null;
    #endregion

    #region Method
    public ShopTimeElementData(ShopInfo leftShopInfo, ShopInfo rightShopInfo, TierInfoTable tierTable, UIController controller)
    {
        this.LeftShopInfo = leftShopInfo;
        this.RightShopInfo = rightShopInfo;

        this.TierTable = tierTable;

        this.Controller = controller;
    }
    #endregion

    public int Index
    {
        get { return _index; }
        set { _index = value; }
    }
}

public class ShopTimeElementWin : UIReuseScrollViewCell
{
    #region Variables
    public UIShopItem LeftItem;
    public UIShopItem RightItem;

    private System.Action<ShopInfo> OnBuyItem;

    private ShopTimeElementData elementData = null;
    #endregion

    #region Method
    /// <summary>
    /// Stores the panel's buy handler; Setup calls this for every cell in the grid.
    /// </summary>
    public void Init(System.Action<ShopInfo> onBuyItem)
    {
        OnBuyItem = onBuyItem;
    }

    public override void UpdateData(IReuseCellData CellData)
    {
        elementData = CellData as ShopTimeElementData;
        if (elementData == null)
        {
            Debug.Log("ShopTimeElementData is Null!!");
            return;
        }

        UpdateUI(LeftItem, elementData.LeftShopInfo);
        UpdateUI(RightItem, elementData.RightShopInfo);
    }

    private void UpdateUI(UIShopItem item, ShopInfo data)
    {
        if (data == null)
        {
            item.Item.gameObject.SetActive(false);
            return;
        }

        item.Item.gameObject.SetActive(true);

        item.IconSprite.spriteName = data.ItemIconName;
        item.IconSprite.MakePixelPerfect();

        // ItemValue is both the day count shown in the name pattern and the input to the cash
        // value below.
        item.AmountLabel.text = string.Format(elementData.Controller.GetStringInfoText(data.ItemNameStringKey), data.ItemValue);
        item.PriceLabel.text = data.Price.ToString();

        // Cash is recomputed on each redraw from the building's current DPS: DPS 10 with ItemValue
        // 2 gives 10 × 172800 = 1728000, formatted by CurrencyConverter.
        double dps = elementData.Controller.GetCurrentBuilding().GetDPS();
        TimeSpan time = TimeSpan.FromDays(data.ItemValue);
        item.DescriptionLabel.text = string.Format(elementData.Controller.GetStringInfoText(data.ItemDescStringKey), CurrencyConverter.GetCurrencyIntoString(dps * time.TotalSeconds));

        double diamond = elementData.Controller.GetStat().GetMoney(MoneyType.Diamond);
        // Re-evaluated each redraw; the panel redraws all cells after a purchase.
        item.BuyButton.isEnabled = diamond >= data.Price;
    }
    #endregion

    public void OnClickLeftItem()
    {
        if (elementData.LeftShopInfo == null) { return; }

        if (OnBuyItem != null)
        {
            OnBuyItem(elementData.LeftShopInfo);
        }
    }
    public void OnClickRightItem()
    {
        if (elementData.RightShopInfo == null) { return; }

        if (OnBuyItem != null)
        {
            OnBuyItem(elementData.RightShopInfo);
        }
    }
}

public class ShopTimePanel : UIElement
{
    public UIReuseGrid Grid;

    public void Setup()
    {
        ShopInfoTable table = controller.GetDataTable(TableDataID.ShopInfo) as ShopInfoTable;
        if (table == null)
        {
            Debug.LogError("ShopInfoTable Not Found!!");
            return;
        }

        // Category 1 selects time entries, ordered as Datas.Values enumerates them. If none are
        // found, the grid is left untouched.
        List<ShopInfo> list = table.Datas.Values.Where(v => v.Category == 1).ToList();
        if (list == null || list.Count <= 0) { return; }

        Grid.ClearItem(false);

        int cellIndex = 0;
        int id = 0;
        while (cellIndex < list.Count)
        {
            // Pairs entries two per row, so four entries give rows (0,1) and (2,3) with Index 0
            // and 1.
            ShopTimeElementData info = new ShopTimeElementData(list[cellIndex], (cellIndex + 1 >= list.Count) ? null : list[cellIndex + 1],
                                                                controller.GetDataTable(TableDataID.TierInfo) as TierInfoTable,
                                                                controller);

            info.Index = id;
            Grid.AddItem(info, false);

            cellIndex += 2;
            id++;
        }
        UIReuseScrollViewCell[] cells = Grid.GetCellList();
        if (cells == null) { return; }

        for (int i = 0; i < cells.Length; i++)
        {
            ShopTimeElementWin cell = cells[i] as ShopTimeElementWin;
            if (cell != null) { cell.Init(OnBuyItem); }
        }

        Grid.UpdateAllCellData();
    }

    private void OnBuyItem(ShopInfo shopInfo)
    {
        double diamond = controller.GetStat().GetMoney(MoneyType.Diamond);
        if (diamond < shopInfo.Price)
        {
            return;
        }

        // Cash is computed once here and captured by both callbacks, so the amount granted equals
        // the amount shown in the confirm window even if DPS changes while it is open.
        double dps = controller.GetCurrentBuilding().GetDPS();
        TimeSpan time = TimeSpan.FromDays(shopInfo.ItemValue);
        double cash = dps * time.TotalSeconds;

        owner.OpenCommonWindow<CommonBuyWin>(WinNames.CommonBuyWin, (window) =>
        {
            window.SetSprite(CommonBuyWin.ItemType.Icon, shopInfo.ItemIconName);
            window.SetMoneyIcon((PaymentType)shopInfo.PaymentType, shopInfo.Price);
            window.ItemNameLabel.text = string.Format(controller.GetStringInfoText(shopInfo.ItemNameStringKey), shopInfo.ItemValue);
            window.DescriptionLabel.text = string.Format(controller.GetStringInfoText(shopInfo.ItemDescStringKey), CurrencyConverter.GetCurrencyIntoString(cash));

        }, () =>
        {
            // On confirmation, Price diamonds are spent and the precomputed cash is added. The
            // cells then redraw so buttons and values match the new balance.
            controller.GetStat().AddMoney(MoneyType.Diamond, -shopInfo.Price);
            controller.GetStat().AddMoney(MoneyType.Money, cash);

            SocialService.LogAnalytics("Purchase_ShopTimeJump", "Purchase", shopInfo.ID);
            Grid.UpdateAllCellData();
        });
    }

    #region Base Method
    public override void Refresh()
    {
    }

    public override void ChangeLanauge(LanguageType type)
    {
    }
    #endregion
}
