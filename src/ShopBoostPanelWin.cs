/*
 * Builds the boost tab by pairing boost entries from the shop table two per row into
 * ShopBoostElementData and adding them to a reusable grid. ShopBoostElementWin cells draw each
 * row's icon, name, diamond price and boost rate, enabling buy only when the player holds enough
 * diamonds. Clicks reach the panel's OnBuyItem through the callback given in Init. The panel
 * confirms in a common buy window before spending diamonds and adding the boost to the current
 * building. A fixed label shows the summed rate of all purchased boosts and is recomputed after
 * each purchase and on language change.
 */
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

/// <summary>
/// Row data for one grid cell: a left and right shop entry, plus the boost table and controller the
/// cell uses to render them. RightShopInfo is null on the last row when the entry count is odd.
/// </summary>
public class ShopBoostElementData : IReuseCellData
{
    #region Variables
    private int _index;

    public UIController Controller;
    public ShopInfo LeftShopInfo;
    public ShopInfo RightShopInfo;

    public BoostInfoTable BoostTable;
    #endregion

    public ShopBoostElementData(ShopInfo leftShopInfo, ShopInfo rightShopInfo, BoostInfoTable boostTable, UIController controller)
    {
        this.LeftShopInfo = leftShopInfo;
        this.RightShopInfo = rightShopInfo;

        this.BoostTable = boostTable;

        this.Controller = controller;
    }

    /// <summary>
    /// Row position, assigned in insertion order by ShopBoostPanel.Setup.
    /// </summary>
    public int Index
    {
        get { return _index; }
        set { _index = value; }
    }
}

public class ShopBoostElementWin : UIReuseScrollViewCell
{
    #region Variables
    public UIShopItem LeftItem;
    public UIShopItem RightItem;

    /// <summary>
    /// Set by Init from the panel's Setup; a cell that never received it ignores clicks.
    /// </summary>
    private System.Action<ShopInfo> OnBuyItem;

    private ShopBoostElementData elementData = null;
    #endregion

    #region Method
    public void Init(System.Action<ShopInfo> onBuyItem)
    {
        OnBuyItem = onBuyItem;
    }

    /// <summary>
    /// Called by the grid when this cell shows a row; data of any other type is logged and nothing
    /// is drawn.
    /// </summary>
    public override void UpdateData(IReuseCellData CellData)
    {
        elementData = CellData as ShopBoostElementData;
        if (elementData == null)
        {
            Debug.Log("ShopBoostElementData is Null!!");
            return;
        }

        UpdateUI(LeftItem, elementData.LeftShopInfo);
        UpdateUI(RightItem, elementData.RightShopInfo);
    }

    private void UpdateUI(UIShopItem item, ShopInfo data)
    {
        // A null entry hides the slot's root object; a non-null entry re-activates it below.
        if (data == null)
        {
            item.Item.gameObject.SetActive(false);
            return;
        }

        item.Item.gameObject.SetActive(true);

        item.IconSprite.spriteName = data.ItemIconName;
        item.IconSprite.MakePixelPerfect();

        item.AmountLabel.text = elementData.Controller.GetStringInfoText(data.ItemNameStringKey);
        item.PriceLabel.text = data.Price.ToString();

        // ItemValue holds the boost id. Rate is shown scaled by 0.01, so a Rate of 150 fills the
        // name pattern with 1.5.
        BoostInfo boostInfo = elementData.BoostTable.GetData(data.ItemValue) as BoostInfo;
        if (boostInfo != null)
        {
            item.DescriptionLabel.text = string.Format(elementData.Controller.GetStringInfoText(boostInfo.NameStringKey), boostInfo.Rate * 0.01F);
        }

        else
        {
            item.DescriptionLabel.text = string.Empty;
        }
        

        double diamond = elementData.Controller.GetStat().GetMoney(MoneyType.Diamond);
        // Only recomputed on redraw, which is why the panel calls Grid.UpdateAllCellData after
        // spending diamonds.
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

public class ShopBoostPanel : UIElement
{
    public UIReuseGrid Grid;

    #region Fixed
    [Space(10.0f)]
    [Header("[Fixed Label]")]
    public UILabel MultiplierTitleLabel;
    #endregion

    public void Setup()
    {
        ShopInfoTable table = controller.GetDataTable(TableDataID.ShopInfo) as ShopInfoTable;
        if (table == null)
        {
            Debug.LogError("ShopInfoTable Not Found!!");
            return;
        }

        // Category 2 selects boost entries, ordered as Datas.Values enumerates them. With no
        // entries, the grid is left as it was.
        List<ShopInfo> list = table.Datas.Values.Where(v => v.Category == 2).ToList();
        if (list == null || list.Count <= 0) { return; }

        Grid.ClearItem(false);

        int cellIndex = 0;
        int id = 0;
        // Pairs entries two per row: five entries give rows (0,1), (2,3) and (4,null) with Index
        // 0, 1 and 2.
        while (cellIndex < list.Count)
        {
            ShopBoostElementData info = new ShopBoostElementData(list[cellIndex], (cellIndex + 1 >= list.Count) ? null : list[cellIndex + 1],
                                                                controller.GetDataTable(TableDataID.BoostInfo) as BoostInfoTable,
                                                                controller);

            info.Index = id;
            Grid.AddItem(info, false);

            cellIndex += 2;
            id++;
        }
        // Callbacks are wired only after all rows are added, then every cell is redrawn.
        UIReuseScrollViewCell[] cells = Grid.GetCellList();
        if (cells == null) { return; }

        for (int i = 0; i < cells.Length; i++)
        {
            ShopBoostElementWin cell = cells[i] as ShopBoostElementWin;
            if (cell != null) { cell.Init(OnBuyItem); }
        }

        Grid.UpdateAllCellData();

        SetupFixedLabel();
    }

    private void OnBuyItem(ShopInfo shopInfo)
    {
        // Returns without opening the confirm window when diamonds are short or the boost row
        // can't be found.
        double diamond = controller.GetStat().GetMoney(MoneyType.Diamond);
        if (diamond < shopInfo.Price)
        {
            return;
        }

        BoostInfoTable boostTable = controller.GetDataTable(TableDataID.BoostInfo) as BoostInfoTable;
        if (boostTable == null)
        {
            return;
        }

        BoostInfo boost = boostTable.GetData(shopInfo.ItemValue) as BoostInfo;
        if (boost == null)
        {
            return;
        }

        // The first callback fills the confirm window. The second runs on confirmation: it spends
        // Price diamonds, adds the boost to the current building, then refreshes the multiplier
        // label and the cells so buy buttons reflect the new balance.
        owner.OpenCommonWindow<CommonBuyWin>(WinNames.CommonBuyWin, (window) =>
        {
            window.SetSprite(CommonBuyWin.ItemType.Icon, shopInfo.ItemIconName);
            window.SetMoneyIcon((PaymentType)shopInfo.PaymentType, shopInfo.Price);
            window.ItemNameLabel.text = controller.GetStringInfoText(shopInfo.ItemNameStringKey);
            window.DescriptionLabel.text = string.Format(controller.GetStringInfoText(boost.NameStringKey), boost.Rate * 0.01F);

        }, () =>
        {
            controller.GetStat().AddMoney(MoneyType.Diamond, -shopInfo.Price);
            IEconomyBuilding ecb = controller.GetCurrentBuilding();
            ecb.AddBuyBoost(shopInfo);

            SetupFixedLabel();

            SocialService.LogAnalytics("Purchase_ShopBoost", "Purchase", shopInfo.ID);
            Grid.UpdateAllCellData();
        });
    }

    #region Base Method
    public override void Refresh()
    {
    }
    public override void ChangeLanauge(LanguageType type)
    {
        if (controller == null) { return; }

        SetupFixedLabel();
    }

    /// <summary>
    /// Sums Rate over every purchased boost shop id, skipping ids, shop rows or boost values that
    /// are zero, negative or missing. Rates of 100 and 50 give 150, shown as 1.5 in string 186's
    /// pattern.
    /// </summary>
    private void SetupFixedLabel()
    {
        BoostInfoTable boostTable = controller.GetDataTable(TableDataID.BoostInfo) as BoostInfoTable;
        if (boostTable == null) { return; }

        ShopInfoTable shopTable = controller.GetDataTable(TableDataID.ShopInfo) as ShopInfoTable;
        if (shopTable == null) { return; }

        List<int> buyBoostID = controller.GetStat().GetBuyBoostShopInfoID();
        if (buyBoostID == null) { return; }

        float totalMultiplier = 0;
        for (int i = 0; i < buyBoostID.Count; ++i)
        {
            if (buyBoostID[i] <= 0) { continue; }

            ShopInfo info = shopTable.GetData(buyBoostID[i]) as ShopInfo;
            if (info == null) { continue; }

            if (info.ItemValue <= 0) { continue; }

            BoostInfo boostInfo = boostTable.GetData(info.ItemValue) as BoostInfo;
            if (boostInfo == null) { continue; }

            totalMultiplier += boostInfo.Rate;
        }

        MultiplierTitleLabel.text = string.Format(controller.GetStringInfoText(186), totalMultiplier * 0.01F);
    }
    #endregion
}
