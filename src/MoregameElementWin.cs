/*
 * Scroll cell for one more-games entry: UpdateData shows the entry's thumbnail, and the download
 * button reports the entry's idx_info through the callback supplied by Init.
 */
using System;
using UnityEngine;

public class MoregameElementWin : UIReuseScrollViewCell
{
  public UITexture ThumbnailTexture;
  public UILabel ButtonLabel;
  private Action<int> OnClickDownload;
  private MoregameElementData elementData;

  public void Init(Action<int> onClickDownload)
  {
    this.OnClickDownload = onClickDownload;
  }

  public override void UpdateData(IReuseCellData CellData)
  {
    // Data of another type only logs, and the cell keeps its previous thumbnail.
    this.elementData = CellData as MoregameElementData;
    if (this.elementData == null)
    {
      Debug.Log("MoregameElementData is Null!!");
    }
    else
    {
      this.ThumbnailTexture.mainTexture = this.elementData.MoreGameData.texture;
    }
  }

  public void OnClickDownloadButton()
  {
    // Until Init runs, clicks do nothing.
    if (this.OnClickDownload == null)
      return;
    this.OnClickDownload(this.elementData.MoreGameData.idx_info);
  }
}
