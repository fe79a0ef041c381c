/*
 * A scroll-list cell that shows one idol group's snapshot and name, with a tick that Click toggles
 * to report selection. Init blanks the cell and stores the select and cancel callbacks. UpdateData
 * then fills it from an IdolSelectElementData and clears the tick. InfoTableID stays at
 * Constants.InvalidID until data arrives, so clicks before that do nothing.
 */
using System;
using UnityEngine;

public class IdolSelectElementWin : UIReuseScrollViewCell
{
    public UISprite IdolSnapshot;
    public UILabel Name;
    public UISprite SelectedTick;
    private Action<int> selectCallback;
    private Action cancelCallback;

    public int InfoTableID
    {
        get; private set;
    }

    public override void UpdateData(IReuseCellData CellData)
    {
        IdolSelectElementData elementData = CellData as IdolSelectElementData;

        if (elementData == null)
            return;

        IdolGroupInfo groupInfo = elementData.GetData();

        if (groupInfo == null)
            return;

        this.InfoTableID = groupInfo.ID;

        if (this.IdolSnapshot != null)
            this.IdolSnapshot.spriteName = groupInfo.ResUISnapShot;

        if (this.Name != null)
            this.Name.text = groupInfo.Name;

        // The tick is cleared on every data update so a reused cell shows no stale selection; the
        // owner's RefreshTick puts it back from the stored ID.
        if (this.SelectedTick != null)
            this.SelectedTick.gameObject.SetActive(false);
    }

    public void Init( Action<int> select, Action cancel)
    {
        if (this.SelectedTick != null)
            this.SelectedTick.gameObject.SetActive(false);

        this.InfoTableID = Constants.InvalidID;

        if (this.Name != null)
            this.Name.text = string.Empty;

        if (this.IdolSnapshot != null)
            this.IdolSnapshot.spriteName = string.Empty;

        selectCallback = select;
        cancelCallback = cancel;
    }

    public void Click()
    {
        if (InfoTableID == Constants.InvalidID)
            return;

        if (this.SelectedTick != null)
        {
            // The tick flips from its current activeInHierarchy, and IsSelected then reads the new
            // state. A first click calls selectCallback with this ID; a second click calls
            // cancelCallback.
            this.SelectedTick.gameObject.SetActive(!this.SelectedTick.gameObject.activeInHierarchy);

            if(IsSelected())
            {
                if (selectCallback != null)
                    selectCallback(InfoTableID);
            }
            else
            {
                if (cancelCallback != null)
                    cancelCallback();
            }
        }
    }

    public void SetSelected(bool b)
    {
        if (this.SelectedTick != null)
            this.SelectedTick.gameObject.SetActive(b);
    }
    
    public bool IsSelected()
    {
        return this.SelectedTick == null ? false : this.SelectedTick.gameObject.activeInHierarchy;
    }
}
