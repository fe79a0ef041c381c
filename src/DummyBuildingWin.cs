/*
 * Builds the building view by creating one floor UI for each visible floor. Init instantiates a
 * prefab for each floor, initializes it with the floor index, parents it under this object and
 * records it in FloorWindow. ChangeUISkin and Refresh are forwarded to the recorded floors, and
 * the name setter and Refresh also reach the idol name panel when it is assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class DummyBuildingWin : UIElement
{
    #region Floor UI
    public List<UIElement> FloorWindow;    
    
    #endregion Floor UI

    #region Idol Name UI
    public IdolRoomNamePanelWin idolNamePanel;
    #endregion Idol Name UI

    /// <summary>
    /// Uses DestroyImmediate, so the old floor objects are gone before Init adds new ones in the
    /// same call. Every entry must be non-null.
    /// </summary>
    public void ClearChildWin()
    {
        if (FloorWindow != null && FloorWindow.Count > 0)
        {
            for (int i = 0; i < FloorWindow.Count; ++i)
            {
                DestroyImmediate(FloorWindow[i].gameObject);
            }
            FloorWindow.Clear();
        }
    }

    public override void Init(UIManager myOwner)
    {
        // Without a controller no floor can be looked up, so nothing is built.
        if (controller == null)
        {
            Debug.Log("controller is null : DummyBuildingWin");
            return;
        }
        base.Init(myOwner);
        ClearChildWin();

        // Adding one makes the loop visit indices 0 through GetTotalFloorCount inclusive. For
        // example, a count of 10 gives 11 passes covering indices 0 to 10. Null floors and floors
        // with ShowUI false are skipped.
        int totalFCnt = controller.GetTotalFloorCount() + 1;

        for (int i = 0; i < totalFCnt; ++i)
        {
            Floor floor = controller.GetFloor(i);

            if (floor == null || floor.ShowUI == false)
                continue;

            // floor UI
            GameObject go = GameObject.Instantiate(Resources.Load(Constants.PrefabUIFloorType1) as GameObject);

            // A failed instantiation stops the whole build, and floors already added stay in
            // place.
            if (go == null)
            {
                Debug.LogError("Add floor UI GO error");
                return;
            }
            DummyFloorWin win = go.GetComponent<DummyFloorWin>();
            if (win == null)
            {
                Debug.LogError("Add floor UI error");
                // If the prefab lacks DummyFloorWin, the new object is destroyed and the build
                // stops there.
                Destroy(go);
                return;
            }

            win.Init(myOwner);
            win.SetFloor(i);
            // The floor is parented after Init and SetFloor. Because localPosition is set after
            // position, each floor ends up at the parent's local origin, with no rotation and unit
            // scale.
            go.transform.parent = gameObject.transform;
            go.transform.position = Vector3.zero;
            go.transform.localPosition = Vector3.zero;
            go.transform.rotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            FloorWindow.Add(win);
        }                
    }

    public void SetIdolName(string name)
    {
        if(idolNamePanel != null)
        {
            idolNamePanel.SetIdolName(name);
        }
    }

    /// <summary>
    /// An empty skin name is ignored. Entries that are not DummyFloorWin are skipped.
    /// </summary>
    public void ChangeUISkin(string skinName)
    {
        if (string.IsNullOrEmpty(skinName))
            return;

        // floorwindow
        if (FloorWindow == null || FloorWindow.Count <= 0)
            return;

        for (int i = 0; i < FloorWindow.Count; ++i)
        {
            var floorUI = FloorWindow[i] as DummyFloorWin;

            if(floorUI != null )
            {
                floorUI.SetSkin(skinName);
            }
        }
    }

    public override void Refresh()
    {
        if (FloorWindow != null && FloorWindow.Count > 0)
        {
            for (int i = 0; i < FloorWindow.Count; i++)
            {
                FloorWindow[i].Refresh();
            }
        }

        if(idolNamePanel != null)
        {
            idolNamePanel.Refresh();
        }
    }

    public override void ChangeLanauge(LanguageType type)
    {
        if (controller == null)
            return;

        // Reads row 0 of the string table and passes on the text for the chosen language. Any
        // other language type does nothing.
        StringInfo str = controller.GetDataTable(TableDataID.StringInfo, 0) as StringInfo;
        if (str == null)
            return;

        switch (type)
        {
            case LanguageType.Kor: SetLanguageStr(str.KO); break;
            case LanguageType.Eng: SetLanguageStr(str.EN); break;
            case LanguageType.Chn: SetLanguageStr(str.CH); break;
            case LanguageType.Jpn: SetLanguageStr(str.JP); break;
        }
    }

    private void SetLanguageStr(string str)
    {

    }
}
