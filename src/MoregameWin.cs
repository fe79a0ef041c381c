/*
 * Lists the more-games entries held by GOS_AppHelper in a reusable grid and opens a store link
 * when one is chosen. Show rebuilds the grid from List_ImageMoreGame, gives every cell the
 * download callback, then refreshes all cell data. A click returns the entry's idx_info, which
 * OnClickDownload uses to look up List_MoreGame.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoregameWin : UIElement
{
  public UIReuseGrid Grid;
  [Space(10f)]
  [Header("[Fixed Label]")]
  public UILabel Title;

  public override void Show()
  {
    List<GOS_AppHelper.LoadedSpriteInfo> list_ImageMoreGame = GOS_AppHelper.Instance.List_ImageMoreGame;
    // With no entries the window is never shown and no view event is logged.
    if (list_ImageMoreGame.Count <= 0)
      return;
    this.Grid.ClearItem(true);
    for (int index = 0; index < list_ImageMoreGame.Count; ++index)
    {
      MoregameElementData CellData = new MoregameElementData(list_ImageMoreGame[index], UIElement.controller);
      CellData.Index = index;
      this.Grid.AddItem(CellData, false);
    }
    UIReuseScrollViewCell[] cellList = this.Grid.GetCellList();
    if (cellList == null)
      return;
    for (int index = 0; index < cellList.Length; ++index)
    {
      MoregameElementWin moregameElementWin = cellList[index] as MoregameElementWin;
      if (moregameElementWin != null)
        moregameElementWin.Init(this.OnClickDownload);
    }
    this.Grid.UpdateAllCellData();
    base.Show();
    SocialService.LogAnalytics("View_MoreGame");
  }

  private void OnClickDownload(int id)
  {
    // idx_info is used directly as a list index, so it must fall inside List_MoreGame; a null
    // entry or an empty store link ends the click without opening anything.
    GOS_AppHelper.MoreGameData moreGameData = GOS_AppHelper.Instance.List_MoreGame[id];
    if (moreGameData == null)
      return;
    string linkUrlAos = moreGameData.link_url_aos;
    if (string.IsNullOrEmpty(linkUrlAos))
      return;
    Application.OpenURL(linkUrlAos);
    SocialService.LogAnalytics("Click_MoveStore", "ChooseApp", moreGameData.app_id);
  }

  public override void Refresh()
  {
  }

  public override void Hide()
  {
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
    this.Title.text = UIElement.controller.GetStringInfoText(187);
  }
}
