/*
 * Hosts the shop window: a package banner above three tabs (crystal, time jump and boost) switched
 * by toggles. Each toggle handler records the chosen tab in CurrentToggle, scrolls the banner one
 * page, hides the other two panels and runs Setup on the shown one. Show reruns Setup for the
 * remembered tab so its contents are rebuilt on reopen. Hide resets the bottom HUD before closing.
 */
using UniLinq;
using UnityEngine;

public class ShopWin : UIElement
{
    #region Variables
    public ShopBannerPanel PackageShop;
    public ShopCrystalPanel CrystalShop;
    public ShopTimePanel TimeShop;
    public ShopBoostPanel BoostShop;

    public UIToggle[] Toggles;

    #region Fixed
    [Space(10.0f)]
    [Header("[Fixed Label]")]
    public UILabel Title;
    public UILabel CrystalTabActive;
    public UILabel CrystalTabDeactive;
    public UILabel TimeTabActive;
    public UILabel TimeTabDeactive;
    public UILabel BoostTabActive;
    public UILabel BoostTabDeactive;
    #endregion

    /// <summary>
    /// Starts as None, so Show builds no tab until a toggle has fired.
    /// </summary>
    private ShopItemType CurrentToggle = ShopItemType.None;
    #endregion

    public override void Show()
    {
        if (CurrentToggle == ShopItemType.CRYSTAL)
        {
            CrystalShop.Setup();
        }
        else if (CurrentToggle == ShopItemType.TIME_JUMP)
        {
            TimeShop.Setup();
        }
        else if (CurrentToggle == ShopItemType.BOOST)
        {
            BoostShop.Setup();
        }

        PackageShop.gameObject.SetActive(true);

        base.Show();
    }

    /// <summary>
    /// All three toggles are cleared before the chosen one is set. The enum's integer value is used
    /// as the index, so it must fall within Toggles.
    /// </summary>
    public void SelectTab(ShopItemType type)
    {
        Toggles[0].Set(false, true);
        Toggles[1].Set(false, true);
        Toggles[2].Set(false, true);

        Toggles[(int)type].Set(true, true);
    }

    #region EventHandler
    public void OnCrystalToggleChanged()
    {
        UIToggle checkbox = UIToggle.current;
        // Returns when the event reports an unchecked toggle, so only the newly selected tab
        // rebuilds.
        if (checkbox.value == false) { return; }

        CurrentToggle = ShopItemType.CRYSTAL;
        PackageShop.BannerChange();

        BoostShop.gameObject.SetActive(false);
        TimeShop.gameObject.SetActive(false);

        CrystalShop.gameObject.SetActive(true);
        CrystalShop.Setup();
    }

    public void OnTimeToggleChanged()
    {
        UIToggle checkbox = UIToggle.current;
        if (checkbox.value == false) { return; }

        CurrentToggle = ShopItemType.TIME_JUMP;
        PackageShop.BannerChange();
        CrystalShop.gameObject.SetActive(false);
        BoostShop.gameObject.SetActive(false);

        TimeShop.gameObject.SetActive(true);
        TimeShop.Setup();
    }

    public void OnBoostToggleChanged()
    {
        UIToggle checkbox = UIToggle.current;
        if (checkbox.value == false) { return; }

        CurrentToggle = ShopItemType.BOOST;
        PackageShop.BannerChange();
        CrystalShop.gameObject.SetActive(false);
        TimeShop.gameObject.SetActive(false);

        BoostShop.gameObject.SetActive(true);
        BoostShop.Setup();
    }
    #endregion

    public override void Refresh()
    {
    }

    public override void Hide()
    {
        // A missing HUD window is skipped; base.Hide runs either way.
        BotHUDWin window = owner.GetWindow(WinNames.BotHUD) as BotHUDWin;
        if (window != null)
        {
            window.TweenerReset();
            window.SetInActiveLabel();
        }

        base.Hide();
    }

    #region Base Method
    public override void ChangeLanauge(LanguageType type)
    {
        if (controller == null) { return; }

        SetupFixedLabel();
    }

    private void SetupFixedLabel()
    {
        Title.text = controller.GetStringInfoText(214);
        // Active and inactive tab labels get the same string, so both toggle states read alike.
        CrystalTabActive.text = CrystalTabDeactive.text = controller.GetStringInfoText(215);
        TimeTabActive.text = TimeTabDeactive.text = controller.GetStringInfoText(216);
        BoostTabActive.text = BoostTabDeactive.text = controller.GetStringInfoText(217);
    }
    #endregion
}
