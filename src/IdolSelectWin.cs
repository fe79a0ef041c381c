/*
 * Builds the first-time idol group picker. Init fills the reusable grid with one entry per
 * IdolGroupInfo table row, wires each selection cell's callbacks back here, and then pushes data
 * into the cells. SelectedInfoTableID is the shared state: a cell click sets it, a second click
 * resets it to Constants.InvalidID, and RefreshTick redraws the ticks from it. Select confirms the
 * choice, makes it the default idol and opens the nickname window.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class IdolSelectWin : UIElement
{
    public UIReuseGrid Grid;
    public GameObject PrefabElementWin;

    public UILabel Title;
    public UILabel Desc;
    public UILabel BtnOKLabel;

    private System.Text.StringBuilder strBuffer = new System.Text.StringBuilder(1024);
    List<IdolSelectElementWin> elementWins = new List<IdolSelectElementWin>();

    public int SelectedInfoTableID { get; private set; }

    public override void Init(UIManager myOwner)
    {
        base.Init(myOwner);

        this.SelectedInfoTableID = Constants.InvalidID;

        IdolGroupInfoTable table = null;

        if (controller != null)
            table = controller.GetDataTable(TableDataID.IdolGroupInfo) as IdolGroupInfoTable;

        if (table == null)
            return;

        for (int i = 0; i < table.GetCount(); i++)
        {
            // Rows are fetched by i + 1, so IDs are expected to run from 1 to GetCount(). For a
            // count of 3 it asks for rows 1, 2 and 3, while Index keeps the zero-based position.
            IdolSelectElementData elementData = new IdolSelectElementData(table.GetData(i + 1) as IdolGroupInfo);
            elementData.Index = i;
            // add
            this.Grid.AddItem(elementData);
        }

        UIReuseScrollViewCell[] wins = this.Grid.GetCellList();

        if (wins == null)
            return;

        for (int i = 0; i < wins.Length; i++)
        {
            IdolSelectElementWin win = wins[i] as IdolSelectElementWin;

            if (win != null)
            {
                // Only cells of type IdolSelectElementWin get callbacks and are kept in
                // elementWins, the list RefreshTick walks.
                win.Init(this.candidateSelect, this.candidateCancel);
                elementWins.Add(win);
            }
        }

        // Runs after the cells' Init, because Init blanks the name, sprite and ID that UpdateData
        // then fills.
        this.Grid.UpdateAllCellData();
    }

    void candidateSelect(int infoTableID)
    {
        Debug.LogFormat("select: {0}", infoTableID);
        SelectedInfoTableID = infoTableID;
    }

    void candidateCancel()
    {
        Debug.LogFormat("cancel: {0}", SelectedInfoTableID);
        SelectedInfoTableID = Constants.InvalidID;
    }

    public void RefreshTick()
    {
        if (elementWins != null)
        {
            for (int i = 0; i < elementWins.Count; i++)
            {
                // A cell shows the tick exactly when its InfoTableID equals SelectedInfoTableID,
                // so the tick follows the stored ID rather than a particular cell.
                elementWins[i].SetSelected(elementWins[i].InfoTableID == SelectedInfoTableID);
            }
        }
    }

    public override void Refresh()
    {
        this.RefreshTick();
    }

    public void Select()
    {
        IdolGroupInfoTable table = null;

        if (controller == null)
            return;

        table = controller.GetDataTable(TableDataID.IdolGroupInfo) as IdolGroupInfoTable;

        if (table == null)
            return;

        // Confirmation goes ahead only if the stored ID resolves to a group row; otherwise the
        // window stays open.
        IdolGroupInfo groupInfo = table.GetData(this.SelectedInfoTableID) as IdolGroupInfo;

        if (groupInfo != null)
        {
            Debug.Log("can start");

            if (controller != null)
            {
                // default
                controller.SelectDefaultIdol(this.SelectedInfoTableID);

                // 다이아 무료로 바꿀수있는창
                if (owner != null)
                {
                    // The setup callback shows only the free button and hides the charge and close
                    // buttons, so the first name is set without paying and without a way to
                    // dismiss.
                    owner.OpenNicknameWindow(groupInfo.ResUISnapShot, false,
                        (window) =>
                        {
                            window.ChargeButton.gameObject.SetActive(false);
                            window.FreeButton.gameObject.SetActive(true);
                            window.CloseButton.gameObject.SetActive(false);
                        });

                    SocialService.LogAnalytics("Choose_IdolGroup", "ChooseIdol", groupInfo.ID);
                    Hide();
                }
            }
        }
    }

    public override void ChangeLanauge(LanguageType type)
    {
        if (controller == null)
            return;

        if (this.Title != null)
            this.Title.text = controller.GetStringInfoText(1);

        if (this.Desc != null)
            this.Desc.text = controller.GetStringInfoText(2);

        if (this.BtnOKLabel != null)
            this.BtnOKLabel.text = controller.GetStringInfoText(5);
    }
}
