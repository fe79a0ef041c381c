/*
 * Switches between the special fan panel and the food truck panel through two toggles and
 * remembers the last choice. Each toggle handler activates its own panel, hides the other one and
 * runs that panel's Setup. Show reruns Setup for the remembered panel so that prices and locks are
 * current. Hide resets the bottom HUD before the window closes.
 */
using UnityEngine;

public class SupporterWin : UIElement
{
    public enum SupporterToggleType
    {
        None = -1,
        SpecialFan,
        FoodTruck
    }

    public SupporterSpecialFanPanel SpecialFanPanel;
    public SupporterFoodTruckPanel FoodTruckPanel;

    /// <summary>
    /// Stays None until a toggle turns on, so the first Show sets up neither panel.
    /// </summary>
    private SupporterToggleType CurrentToggle = SupporterToggleType.None;

    #region Labels
    [Space(10f)]
    [Header("[Fixed Label]")]
    public UILabel Title;
    public UILabel FanActive;
    public UILabel FanDeactive;
    public UILabel FoodTruckActive;
    public UILabel FoodTruckDeactive;
    #endregion

    public override void Show()
    {
        if (CurrentToggle == SupporterToggleType.SpecialFan)
        {
            SpecialFanPanel.Setup();
        }
        else if (CurrentToggle == SupporterToggleType.FoodTruck)
        {
            FoodTruckPanel.Setup();
        }

        base.Show();
    }

    public void OnSpecialFanToggleChanged()
    {
        UIToggle toggle = UIToggle.current;
        // The toggle event also fires when a toggle turns off; only the toggle that is turning on
        // goes on.
        if (toggle.value == false)
        {
            return;
        }

        CurrentToggle = SupporterToggleType.SpecialFan;
        FoodTruckPanel.gameObject.SetActive(false);
        SpecialFanPanel.gameObject.SetActive(true);
        SpecialFanPanel.Setup();
    }

    public void OnFoodTruckToggleChanged()
    {
        UIToggle toggle = UIToggle.current;
        if (toggle.value == false)
        {
            return;
        }

        CurrentToggle = SupporterToggleType.FoodTruck;
        SpecialFanPanel.gameObject.SetActive(false);
        FoodTruckPanel.gameObject.SetActive(true);
        FoodTruckPanel.Setup();
    }

    public override void Refresh()
    {
    }

    public override void Hide()
    {
        BotHUDWin hud = owner.GetWindow(WinNames.BotHUD) as BotHUDWin;
        if (hud != null)
        {
            // The HUD's tween and label state are reset before the window itself hides.
            hud.TweenerReset();
            hud.SetInActiveLabel();
        }
        base.Hide();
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
        Title.text = controller.GetStringInfoText(54);
        // The active and inactive tab labels share the same text.
        FanDeactive.text = FanActive.text = controller.GetStringInfoText(200);
        FoodTruckDeactive.text = FoodTruckActive.text = controller.GetStringInfoText(201);
    }
}
