/*
 * Lets the player edit sound and language settings locally and applies them only when the window
 * closes. Show copies EnableSound and Language from the player stat into fields, then draws the
 * matching buttons, flag, language name and version. The click handlers change only those fields
 * and visuals. Hide writes back whatever differs, which triggers an owner-wide language change or
 * starts or stops the background music.
 */
using System;
using UnityEngine;

public class SettingWin : UIElement
{
  public UIButton SoundOnButton;
  public UIButton SoundOffButton;
  public UILabel LanguageLabel;
  public UISprite NationSprite;
  public UILabel VersionLabel;
  private LanguageType LanguageType;
  /// <summary>
  /// Working copies; nothing reaches the stat until Hide.
  /// </summary>
  private bool EnableSound;

  public override void Show()
  {
    this.EnableSound = UIElement.controller.GetStat().EnableSound;
    this.SoundOnButton.gameObject.SetActive(this.EnableSound);
    this.SoundOffButton.gameObject.SetActive(!this.EnableSound);
    this.LanguageType = UIElement.controller.GetStat().Language;
    this.SetLanguageLabel(this.LanguageType);
    this.SetNationFlag(this.LanguageType);
    ProjectSetting dataTable = UIElement.controller.GetDataTable(TableDataID.ProjectSetting) as ProjectSetting;
    this.VersionLabel.text = "v" + dataTable.Setting.Version;
    base.Show();
  }

  /// <summary>
  /// A visible On button means sound is on, so clicking it turns sound off and swaps in the Off
  /// button; OnClickSoundOffButton does the reverse.
  /// </summary>
  public void OnClickSoundOnButton()
  {
    this.EnableSound = false;
    this.SoundOnButton.gameObject.SetActive(false);
    this.SoundOffButton.gameObject.SetActive(true);
  }

  public void OnClickSoundOffButton()
  {
    this.EnableSound = true;
    this.SoundOnButton.gameObject.SetActive(true);
    this.SoundOffButton.gameObject.SetActive(false);
  }

  public void OnClickLeftLanguageButton()
  {
    // Stepping stops at the ends instead of wrapping: any value at or below Kor becomes Kor.
    --this.LanguageType;
    if (this.LanguageType <= LanguageType.Kor)
      this.LanguageType = LanguageType.Kor;
    this.SetNationFlag(this.LanguageType);
    this.SetLanguageLabel(this.LanguageType);
  }

  public void OnClickRightLanguageButton()
  {
    // On the right, any value whose integer is 4 or more becomes Jpn.
    ++this.LanguageType;
    if ((int) this.LanguageType >= 4)
      this.LanguageType = LanguageType.Jpn;
    this.SetNationFlag(this.LanguageType);
    this.SetLanguageLabel(this.LanguageType);
  }

  public void OnClickReviewButton()
  {
    ProjectSetting dataTable = UIElement.controller.GetDataTable(TableDataID.ProjectSetting) as ProjectSetting;
    if (dataTable == null)
      return;
    Application.OpenURL(dataTable.Setting.ReviewURL);
  }

  public override void Hide()
  {
    // The language is saved and owner.ChangeLanauge is called only when the choice changed, so
    // closing without a change triggers no relabel.
    if (this.LanguageType != UIElement.controller.GetStat().Language)
    {
      UIElement.controller.GetStat().Language = this.LanguageType;
      this.owner.ChangeLanauge(this.LanguageType);
    }
    // Sound changes take effect here: enabling restarts the "bgm" track, and disabling stops it.
    if (this.EnableSound != UIElement.controller.GetStat().EnableSound)
    {
      UIElement.controller.GetStat().EnableSound = this.EnableSound;
      if (this.EnableSound)
        SoundService.Instance.PlayBGM("bgm");
      else
        SoundService.Instance.StopBGM();
    }
    base.Hide();
  }

  /// <summary>
  /// Types outside the four handled cases leave the label, and in SetNationFlag the flag, as they
  /// were.
  /// </summary>
  private void SetLanguageLabel(LanguageType type)
  {
    switch (type)
    {
      case LanguageType.Kor:
        this.LanguageLabel.text = UIElement.controller.GetStringInfoText(82);
        break;
      case LanguageType.Eng:
        this.LanguageLabel.text = UIElement.controller.GetStringInfoText(83);
        break;
      case LanguageType.Chn:
        this.LanguageLabel.text = UIElement.controller.GetStringInfoText(84);
        break;
      case LanguageType.Jpn:
        this.LanguageLabel.text = UIElement.controller.GetStringInfoText(85);
        break;
      default:
        return;
    }
  }

  private void SetNationFlag(LanguageType type)
  {
    switch (type)
    {
      case LanguageType.Kor:
        this.NationSprite.spriteName = "kr";
        break;
      case LanguageType.Eng:
        this.NationSprite.spriteName = "us";
        break;
      case LanguageType.Chn:
        this.NationSprite.spriteName = "cn";
        break;
      case LanguageType.Jpn:
        this.NationSprite.spriteName = "jp";
        break;
      default:
        return;
    }
  }

  public override void Refresh()
  {
  }

  public override void ChangeLanauge(LanguageType type)
  {
    if (UIElement.controller == null)
      return;
  }
}
