/*
 * Builds the crystal tab by pairing crystal entries from the shop table two per row into
 * ShopCrystalElementData, which ShopCrystalElementWin cells draw in a reusable grid. Each cell
 * shows the amount, a localized description and the price text from the tier table. Cells forward
 * clicks to the panel through the callback set in Init. The panel buys through the store and, once
 * the purchase completes, adds the entry's ItemAmount as diamonds. UIShopItem groups the widgets
 * of one item slot and is used by the cells of all three tabs.
 */
using System.Collections.Generic;
using UniLinq;
using UnityEngine;

/// <summary>
/// Row data: left and right entries, the tier table for prices, and the controller for strings.
/// RightShopInfo is null on the last row of an odd count.
/// </summary>
public class ShopCrystalElementData : IReuseCellData
{
    #region Variables
    private int _index;

    public UIController Controller;
    public ShopInfo LeftShopInfo;
    public ShopInfo RightShopInfo;

    public TierInfoTable TierTable = null;
    #endregion

    #region Method
    public ShopCrystalElementData(ShopInfo leftShopInfo, ShopInfo rightShopInfo, TierInfoTable tierTable, UIController controller)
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

public class ShopCrystalElementWin : UIReuseScrollViewCell
{
    #region Variables
    public UIShopItem LeftItem;
    public UIShopItem RightItem;

    private System.Action<ShopInfo> OnBuyItem;

    private ShopCrystalElementData elementData = null;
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
        elementData = CellData as ShopCrystalElementData;
        if (elementData == null)
        {
            Debug.Log("ShopCrystalElementData is Null!!");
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

        // The amount is shown as x followed by the number, e.g. x500, and the description pattern
        // receives the same amount.
        item.AmountLabel.text = string.Format("x{0}", data.ItemAmount);
        item.DescriptionLabel.text = string.Format(elementData.Controller.GetStringInfoText(data.ItemDescStringKey), data.ItemAmount);

        // The price text comes from the entry's PriceTier row as the tier's USD value, unlike the
        // other tabs, which show Price.
        TierInfo tierInfo = elementData.TierTable.GetTierInfo(data.PriceTier);
        if (tierInfo != null)
        {
            item.PriceLabel.text = tierInfo.USD;
        }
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

/// <summary>
/// Serializable so one slot's widgets can be assigned in the Unity inspector. Item is the root
/// object that is hidden when the slot has no entry.
/// </summary>
[System.Serializable]
public class UIShopItem
{
    public GameObject Item;
    public UISprite IconSprite;
    public UILabel AmountLabel;
    public UILabel DescriptionLabel;
    public UIButton BuyButton;
    public UILabel PriceLabel;
}

public class ShopCrystalPanel : UIElement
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

        // Category 0 selects crystal entries. Pairing works as in the other tabs, so three entries
        // give rows (0,1) and (2,null).
        List<ShopInfo> list = table.Datas.Values.Where(v => v.Category == 0).ToList();
        if (list == null || list.Count <= 0) { return; }

        Grid.ClearItem(false);

        int cellIndex = 0;
        int id = 0;
        while (cellIndex < list.Count)
        {
            ShopCrystalElementData info = new ShopCrystalElementData(list[cellIndex], (cellIndex + 1 >= list.Count) ? null : list[cellIndex + 1], 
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
            ShopCrystalElementWin cell = cells[i] as ShopCrystalElementWin;
            if (cell != null) { cell.Init(OnBuyItem); }
        }

        Grid.UpdateAllCellData();
    }

    private void OnBuyItem(ShopInfo shopInfo)
    {
        // Off mobile platforms, the diamonds are added at once and no store purchase is made.
        if (Application.isMobilePlatform == false)
        {
            controller.GetStat().AddMoney(MoneyType.Diamond, shopInfo.ItemAmount);
            return;
        }

        string productID = string.Empty;
        productID = shopInfo.AOS_ProductID;

        // An empty or null product id stops here before any store call. Diamonds are added only
        // when the store reports Complete.
        if (productID == string.Empty || productID == null)
        {
            return;
        }

        SocialService.BuyItem(productID, string.Empty, (result) =>
        {
            if (result != GOS_AppHelper.PurchaseResult.Complete)
            {
                return;
            }

            controller.GetStat().AddMoney(MoneyType.Diamond, shopInfo.ItemAmount);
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
