/*
 * Runs a purchase confirmation dialog. The caller assigns OnCancel and OnConfirm, picks one of
 * three item sprites with SetSprite, and sets the price shown on the confirm button with
 * SetMoneyIcon. Either button runs its callback if one is set and then hides the window. The
 * callbacks stay assigned after they fire.
 */
using UnityEngine;
using System;

public class CommonBuyWin : UIElement, ICommonWindow
{
    /// <summary>
    /// Selects which of the three sprite objects SetSprite activates.
    /// </summary>
    public enum ItemType
    {
        Skin,
        Npc,
        Icon
    }

    public UISprite SkinSprite;

    public UISprite NpcSprite;

    public UISprite IconSprite;

    public UILabel ItemNameLabel;
    
    public UILabel DescriptionLabel;

    public UIButton CancelButton;

    public UILabel CancelLabel;
    
    public UIButton ConfirmBurron;

    public UISprite MoneyIconSprite;

    public UILabel ConfirmLabel;

    public Action OnCancel { get; set; }

    public Action OnConfirm { get; set; }

    /// <summary>
    /// The callback runs before Hide. OnCancel stays set afterwards, so showing the window again
    /// without reassigning it fires the same action.
    /// </summary>
    public void OnClickCancel()
    {
        if(OnCancel != null)
        {
            OnCancel();
        }

        Hide();
    }

    public void OnClickConfirm()
    {
        if(OnConfirm != null)
        {
            OnConfirm();
        }

        Hide();
    }

    /// <summary>
    /// Leaves exactly one sprite active, and an itemType outside the three values changes nothing.
    /// The Npc and Icon sprites are resized to their source pixels with MakePixelPerfect, while the
    /// Skin sprite keeps the size it already has.
    /// </summary>
    public void SetSprite(ItemType itemType, string spriteName)
    {
        if (itemType == ItemType.Skin)
        {
            IconSprite.gameObject.SetActive(false);
            NpcSprite.gameObject.SetActive(false);
            SkinSprite.gameObject.SetActive(true);
            SkinSprite.spriteName = spriteName;
        }
        else if (itemType == ItemType.Npc)
        {
            IconSprite.gameObject.SetActive(false);
            SkinSprite.gameObject.SetActive(false);
            NpcSprite.gameObject.SetActive(true);
            NpcSprite.spriteName = spriteName;
            NpcSprite.MakePixelPerfect();
        }
        else if (itemType == ItemType.Icon)
        {
            SkinSprite.gameObject.SetActive(false);
            NpcSprite.gameObject.SetActive(false);
            IconSprite.gameObject.SetActive(true);
            IconSprite.spriteName = spriteName;
            IconSprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// For CASH, the converted price string has its digit part split off and placed on a second
    /// line below the remaining text. For CRYSTAL, the price is shown with group separators and no
    /// decimals, so 12345 appears as 12,345 under an English culture. Any other type leaves the
    /// label text as it was.
    /// </summary>
    public void SetMoneyIcon(PaymentType type, double price)
    {
        if (type == PaymentType.CASH)
        {
            MoneyIconSprite.gameObject.SetActive(true);
            MoneyIconSprite.spriteName = "icon_money_small";
            var curCurrency = CurrencyConverter.GetCurrencyIntoString(price);
            var digit = CurrencyConverter.GetCurrentDigit(curCurrency);
            curCurrency = CurrencyConverter.RemoveCurrentDigit(curCurrency);
            ConfirmLabel.text = string.Format("{0}\n{1}", curCurrency, digit);            
        }
        else if (type == PaymentType.CRYSTAL)
        {
            MoneyIconSprite.gameObject.SetActive(true);
            MoneyIconSprite.spriteName = "icon_crystal_small";
            ConfirmLabel.text = price.ToString("N0");
        }
        else
        {
            // The icon is hidden here; the CASH and CRYSTAL branches show it again.
            MoneyIconSprite.gameObject.SetActive(false);
        }
        
    }

    public override void Refresh()
    {
    }

    public override void ChangeLanauge(LanguageType type)
    {
        if (controller == null)
            return;

        SetupFixedLabel();
    }
    
    /// <summary>
    /// ConfirmLabel also holds the price written by SetMoneyIcon, so whichever of the two methods
    /// runs last decides the text on the button.
    /// </summary>
    private void SetupFixedLabel()
    {
        CancelLabel.text = controller.GetStringInfoText(6); // 취소
        ConfirmLabel.text = controller.GetStringInfoText(5); // 확인
    }
}
