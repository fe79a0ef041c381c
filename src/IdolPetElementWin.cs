/*
 * Scroll-list cell that shows one purchasable reward NPC. It displays the localized name and icon,
 * a boost line whose icon and value depend on the reward's money type, a lock and price while the
 * NPC is not yet bought, and a buy button enabled by diamond balance. UpdateData fills everything
 * from the cell data, and Init supplies the purchase callback that the buy button forwards to.
 */
using System;
using UnityEngine;

public class IdolPetElementWin : UIReuseScrollViewCell
{
    public UILabel NameLabel;
    public UISprite PetSprite;
    public UISprite BoostIconSprite;
    public UILabel BoostLabel;
    public GameObject Lock;
    public UIButton BuyButton;
    public UILabel PriceLabel;

    private Action<EventNPCRewardInfo> OnBuyPet;
    private IdolPetElementData elementData;    

    public override void UpdateData(IReuseCellData CellData)
    {
        elementData = CellData as IdolPetElementData;

        if (elementData == null)
        {
            // Non-matching cell data leaves the cell unchanged and keeps the previous elementData.
            Debug.Log("IdolPetElementData is Null!!");
            return;
        }

        NameLabel.text = elementData.Controller.GetStringInfoText(elementData.NpcRewardInfo.NpcNameStringKey);
        PetSprite.spriteName = elementData.NpcRewardInfo.UIIconName;

        double boost = 0;
        string tagColorStr = string.Empty;
        string iconString = string.Empty;

        // Money and POP rewards compute their boost from the building's balance calculator with
        // the reward's applied rate. Each also gets a localized template and an NGUI color tag to
        // prefix the value.
        if (elementData.NpcRewardInfo.Type == (int)MoneyType.Money)
        {
            BoostIconSprite.spriteName = "icon_money_small";
            iconString = elementData.Controller.GetStringInfoText(StableKey.IdolPetMoneyBoost);
            boost = elementData.Controller.GetCurrentBuilding().BalanceCalculator.GetEventNPCMoney(
                elementData.NpcRewardInfo.AppliedRewardRate);

            tagColorStr = "[009100ff]";
        }
        else if (elementData.NpcRewardInfo.Type == (int)MoneyType.Diamond)
        {
            BoostIconSprite.spriteName = "icon_crystal_small";
            // Diamond rewards keep boost 0 and an empty template. Log10(0) then takes the split
            // branch, and formatting an empty template gives an empty label.
            BoostLabel.text = string.Empty;
        }
        else if (elementData.NpcRewardInfo.Type == (int)MoneyType.POP)
        {
            BoostIconSprite.spriteName = "icon_pop_small";
            iconString = elementData.Controller.GetStringInfoText(StableKey.IdolPetPopBoost);
            boost = elementData.Controller.GetCurrentBuilding().BalanceCalculator.GetEventNPCPOP(
                elementData.NpcRewardInfo.AppliedRewardRate);

            tagColorStr = "[ad51ecff]";
        }

        // Not being in the bought-NPC list shows the lock and the diamond price; an owned NPC
        // hides the lock.
        if (elementData.Controller.GetStat().GetBuyRewardNPCID().Contains(elementData.NpcRewardInfo.ID) == false)
        {
            Lock.gameObject.SetActive(true);
            PriceLabel.text = elementData.NpcRewardInfo.Price.ToString();
        }
        else
        {
            Lock.gameObject.SetActive(false);
        }

        double boostLog10 = Math.Log10(boost);
        // Boosts strictly between 1,000 and 1,000,000 are written in full; other values use the
        // currency string with its digit suffix reattached after the number.
        if (3 < boostLog10 && boostLog10 < 6)
        {
            BoostLabel.text = string.Format(iconString, tagColorStr + boost.ToString());
        }
        else
        {
            string boostText = CurrencyConverter.GetCurrencyIntoString(boost);
            string digit = CurrencyConverter.GetCurrentDigit(boostText);
            boostText = CurrencyConverter.RemoveCurrentDigit(boostText);
            BoostLabel.text = string.Format(iconString, tagColorStr + boostText + digit);
        }

        double money = elementData.Controller.GetStat().GetMoney(MoneyType.Diamond);
        // Buying is enabled only when diamonds cover the price, whether or not the NPC is already
        // owned.
        BuyButton.isEnabled = money >= elementData.NpcRewardInfo.Price;
    }

    public void Init(Action<EventNPCRewardInfo> onBuyPet)
    {
        this.OnBuyPet = onBuyPet;
    }

    public void OnClickCrystalButton()
    {
        // Forwards this cell's reward info to the callback given in Init; nothing happens if Init
        // was not called.
        if (OnBuyPet != null)
            OnBuyPet(elementData.NpcRewardInfo);
    }
}
