/*
 * Hosts three tab panels (info, skin, pet) and keeps one of them visible, according to the last
 * toggle turned on. Each toggle handler stores its choice in CurrentToggle, hides the other two
 * panels, activates its own and calls its Setup. Show reads CurrentToggle back, so reopening the
 * window rebuilds the last selected tab. Hiding resets the bottom HUD window, and a language
 * change rewrites the title and tab labels.
 */
using UnityEngine;

public class ManagementWin : UIElement
{
  public ManagementInfoPanel infoPanel;
  public ManagementSkinPanel skinPanel;
  public ManagementPetPanel petPanel;
  /// <summary>
  /// Starts at None, so Show calls no panel Setup until a toggle has fired.
  /// </summary>
  private ManagementWin.ManagementToggleType CurrentToggle = ManagementWin.ManagementToggleType.None;
  [Space(10f)]
  [Header("[Fixed Label]")]
  public UILabel Title;
  public UILabel InfoActive;
  public UILabel InfoDeactive;
  public UILabel SkinActive;
  public UILabel SkinDeactive;
  public UILabel PetActive;
  public UILabel PetDeactive;

  public override void Show()
  {
    if (this.CurrentToggle == ManagementWin.ManagementToggleType.Info)
    {
      this.infoPanel.Setup();
    }
    else if (this.CurrentToggle == ManagementWin.ManagementToggleType.Skin)
    {
      this.skinPanel.Setup();
    }
    else if (this.CurrentToggle == ManagementWin.ManagementToggleType.Pet)
    {
      this.petPanel.Setup();
    }
    base.Show();
  }

  public void OnInfoToggleChanged()
  {
    // NGUI also calls this for the toggle being switched off, so returning on a false value leaves
    // the panel change to the toggle turning on.
    if (!UIToggle.current.value)
      return;
    this.CurrentToggle = ManagementWin.ManagementToggleType.Info;
    this.skinPanel.gameObject.SetActive(false);
    this.petPanel.gameObject.SetActive(false);
    this.infoPanel.gameObject.SetActive(true);
    this.infoPanel.Setup();
  }

  public void OnSkinToggleChanged()
  {
    if (!UIToggle.current.value)
      return;
    this.CurrentToggle = ManagementWin.ManagementToggleType.Skin;
    this.infoPanel.gameObject.SetActive(false);
    this.petPanel.gameObject.SetActive(false);
    this.skinPanel.gameObject.SetActive(true);
    this.skinPanel.Setup();
  }

  public void OnPetToggleChanged()
  {
    if (!UIToggle.current.value)
      return;
    this.CurrentToggle = ManagementWin.ManagementToggleType.Pet;
    this.infoPanel.gameObject.SetActive(false);
    this.skinPanel.gameObject.SetActive(false);
    this.petPanel.gameObject.SetActive(true);
    this.petPanel.Setup();
  }

  public override void Refresh()
  {
  }

  public override void Hide()
  {
    // Returns the bottom HUD to its idle look on close; if no BotHUD window is registered, or it
    // is another type, only base.Hide runs.
    BotHUDWin window = this.owner.GetWindow(WinNames.BotHUD) as BotHUDWin;
    if (window != null)
    {
      window.TweenerReset();
      window.SetInActiveLabel();
    }
    base.Hide();
  }

  public override void ChangeLanauge(LanguageType type)
  {
    if (UIElement.controller == null)
      return;
    this.SetupFixedLabel();
  }

  private void SetupFixedLabel()
  {
    this.Title.text = UIElement.controller.GetStringInfoText(33);
    // The active and inactive tab labels share one string each, so a tab shows the same text in
    // both states.
    string infoText = UIElement.controller.GetStringInfoText(196);
    this.InfoDeactive.text = infoText;
    this.InfoActive.text = infoText;
    string skinText = UIElement.controller.GetStringInfoText(197);
    this.SkinDeactive.text = skinText;
    this.SkinActive.text = skinText;
    string petText = UIElement.controller.GetStringInfoText(198);
    this.PetDeactive.text = petText;
    this.PetActive.text = petText;
  }

  public enum ManagementToggleType
  {
    None = -1,
    Info = 0,
    Skin = 1,
    Pet = 2,
  }
}
