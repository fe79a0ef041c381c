/*
 * Runs the bottom HUD bar, which opens the main windows through the owning UIManager. Init hides
 * the labels, runs base initialization, and then hooks InvalidateFocus onto every window tweener's
 * finish. Each Open method first hides all five labels and then passes a window name, a label (or
 * null) and a tweener to owner.OpenMainWindow. ChangeLanauge fills the label texts from the
 * controller's string table.
 */
using UnityEngine;

public class BotHUDWin : UIElement
{

    /// <summary>
    /// Init subscribes to all six tweeners without null checks, so each one must be assigned.
    /// TweenerReset, by contrast, skips any tweener that is unassigned.
    /// </summary>
    public UITweener TweenMoreGameWin;
    public UITweener TweenManagementWin;
    public UITweener TweenStaffWin;
    public UITweener TweenSupporterWin;
    public UITweener TweenBuyBoostWin;
    public UITweener TweenMarketWin;

    /// <summary>
    /// Each label is paired with one Open method and handed to OpenMainWindow. The More Game window
    /// passes null instead of a label.
    /// </summary>
    public UILabel ManagementLabel;
    public UILabel StaffLabel;
    public UILabel SupporterLabel;

    public UILabel BoostShopLabel;
    public UILabel ShopLabel;

    public override void Init(UIManager myOwner)
    {
        // The labels are hidden before base initialization, so the bar starts with every label
        // inactive.
        SetInActiveLabel();

        base.Init(myOwner);

        // When any window animation finishes, the current NGUI press is cleared. This stops a
        // press that began during the animation from staying attached to its widget.
        TweenMoreGameWin.AddOnFinished(new EventDelegate.Callback(InvalidateFocus));
        TweenManagementWin.AddOnFinished(new EventDelegate.Callback(InvalidateFocus));
        TweenStaffWin.AddOnFinished(new EventDelegate.Callback(InvalidateFocus));
        TweenSupporterWin.AddOnFinished(new EventDelegate.Callback(InvalidateFocus));
        TweenBuyBoostWin.AddOnFinished(new EventDelegate.Callback(InvalidateFocus));
        TweenMarketWin.AddOnFinished(new EventDelegate.Callback(InvalidateFocus));

    }

    /// <summary>
    /// Does nothing unless a touch exists and something is pressed. In that case it drops
    /// touchBegan and points both last and pressed at UICamera.fallThrough, so the pending press no
    /// longer targets the widget it began on.
    /// </summary>
    public void InvalidateFocus()
    {
        if (UICamera.currentTouch != null)
        {
            if (UICamera.currentTouch.pressed != null)
            {
                UICamera.currentTouch.touchBegan = false;
                UICamera.currentTouch.last = UICamera.fallThrough;
                UICamera.currentTouch.pressed = UICamera.fallThrough;
            }
        }
    }

    public override void Refresh()
    {
    }

    /// <summary>
    /// Plays each assigned tweener in reverse and then snaps it back to its starting point, which
    /// leaves all the bar animations in their initial state.
    /// </summary>
    public void TweenerReset()
    {
        if (TweenMoreGameWin != null)
        {
            TweenMoreGameWin.PlayReverse();
            TweenMoreGameWin.ResetToBeginning();
        }

        if (TweenManagementWin != null)
        {
            TweenManagementWin.PlayReverse();
            TweenManagementWin.ResetToBeginning();
        }

        if (TweenStaffWin != null)
        {
            TweenStaffWin.PlayReverse();
            TweenStaffWin.ResetToBeginning();
        }

        if (TweenSupporterWin != null)
        {
            TweenSupporterWin.PlayReverse();
            TweenSupporterWin.ResetToBeginning();
        }

        if (TweenBuyBoostWin != null)
        {
            TweenBuyBoostWin.PlayReverse();
            TweenBuyBoostWin.ResetToBeginning();
        }

        if (TweenMarketWin != null)
        {
            TweenMarketWin.PlayReverse();
            TweenMarketWin.ResetToBeginning();
        }
    }

    public void SetInActiveLabel()
    {
        ManagementLabel.gameObject.SetActive(false);
        StaffLabel.gameObject.SetActive(false);
        SupporterLabel.gameObject.SetActive(false);
        BoostShopLabel.gameObject.SetActive(false);
        ShopLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Has two gates: the social service switch and whether the helper has finished loading More
    /// Game. If either gate fails, the method returns before the labels are hidden.
    /// </summary>
    public void OpenMoreGameWin()
    {
        if (!SocialService.EnableMoreGame)
            return;

        if (GOS_AppHelper.Instance.isLoadedMoreGame == false)
            return;

        SetInActiveLabel();

        owner.OpenMainWindow(WinNames.MoreGameWin, null, TweenMoreGameWin);
    }

    public void OpenManagementWin()
    {
        SetInActiveLabel();

        owner.OpenMainWindow(WinNames.ManagementWin, ManagementLabel, TweenManagementWin);
    }

    public void OpenStaffWin()
    {
        SetInActiveLabel();

        owner.OpenMainWindow(WinNames.StaffWin, StaffLabel, TweenStaffWin);
    }

    public void OpenSupporterWin()
    {
        SetInActiveLabel();

        owner.OpenMainWindow(WinNames.SupporterWin, SupporterLabel, TweenSupporterWin);
    }

    public void OpenBuyBoostWin()
    {
        SetInActiveLabel();

        // Opens the same ShopWin name that OpenMarketWin uses. The differences are the label, the
        // tweener, and the BOOST tab selection on the returned element, which this code assumes is
        // a ShopWin.
        UIElement shopWin = owner.OpenMainWindow(WinNames.ShopWin, BoostShopLabel, TweenBuyBoostWin);
        (shopWin as ShopWin).SelectTab(ShopItemType.BOOST);
    }

    public void OpenMarketWin()
    {
        SetInActiveLabel();

        owner.OpenMainWindow(WinNames.ShopWin, ShopLabel, TweenMarketWin);
    }

	public override void ChangeLanauge(LanguageType type)
    {
        // Every text lookup needs the controller. Each label reads a fixed key from the string
        // table.
        if (controller == null)
            return;

        ManagementLabel.text = controller.GetStringInfoText(196);  // 관리
        StaffLabel.text = controller.GetStringInfoText(44);     // 인기돌 
        SupporterLabel.text = controller.GetStringInfoText(54);  // 응원업체 
        BoostShopLabel.text = controller.GetStringInfoText(217);  // 한정 판매
        ShopLabel.text = controller.GetStringInfoText(214);    //  상점
    }
}
