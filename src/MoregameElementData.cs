/*
 * Carries one more-games entry and the UI controller into a reusable scroll cell; Index is a plain
 * stored value set by whoever builds the list.
 */
using System;

public class MoregameElementData : IReuseCellData
{
  public GOS_AppHelper.LoadedSpriteInfo MoreGameData;
  public UIController Controller;
  private int _index;

  public MoregameElementData(GOS_AppHelper.LoadedSpriteInfo moreGameData, UIController controller)
  {
    this.MoreGameData = moreGameData;
    this.Controller = controller;
  }

  public int Index
  {
    get
    {
      return this._index;
    }
    set
    {
      this._index = value;
    }
  }
}
