/*
 * Builds a grid of building buttons from the building table when initialised and forwards clicks
 * so the building background changes. Buildings are laid out four to a row, and each row is a new
 * TowerElementWin instance under RootGrid.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;


public class TowerWin : UIElement
{
    public GameObject ElementWin;
    public Transform RootGrid;

    private readonly int buttonPerLine = 4;
    private StringBuilder strBuffer = new StringBuilder(1024);

    private List<TowerElementWin> elementWins = new List<TowerElementWin>();

    public override void Init(UIManager myOwner)
    {
        // Without a controller, initialisation stops before base.Init runs.
        if (controller == null)
        {
            return;
        }
        base.Init(myOwner);

        BuildingInfoTable buildingTable = controller.GetDataTable(TableDataID.BuildingInfo) as BuildingInfoTable;
        if (buildingTable == null)
        {
            return;
        }

        int amount = buildingTable.GetCount();
        TowerElementWin currentWin = null;
        for (int i = 0; i < amount; i++)
        {
            // For building index 5 the slot is 1 and the row is 5 / 4 = 1, so it goes in the
            // second row, one row height below the first.
            int currentIndex = i % buttonPerLine;
            // Rows are read by ID i + 1, so the table's IDs are expected to run from 1 to its
            // count.
            BuildingInfo info = buildingTable.GetData(i + 1) as BuildingInfo;
            if (currentIndex == 0)
            {
                Vector3 pos;
                GameObject panel = Instantiate(ElementWin);
                currentWin = panel.GetComponent<TowerElementWin>();
                elementWins.Add(currentWin);

                pos.x = Constants.VipElementWinInitX;
                pos.y = (i / buttonPerLine) * -1f * Constants.VipElementWinHeight;
                pos.z = 0;

                // Assigning transform.parent keeps the world transform, so scale and local
                // position are set afterwards to place the row inside the grid.
                panel.transform.parent = RootGrid;
                panel.transform.position = Vector3.zero;
                panel.transform.localScale = Vector3.one;
                panel.transform.localPosition = pos;
            }

            if (currentWin != null)
            {
                currentWin.AddData(null, info.ID, currentIndex, info.Name, ChangeBuilding);
            }
        }
    }

    public override void Refresh()
    {
        if (controller == null)
        {
            return;
        }
    }

    public void ChangeBuilding(int tableID)
    {
        if(controller != null)
        {
            controller.ChangeBuildingBG(tableID);
        }
    }

    public override void ChangeLanauge(LanguageType type)
    {
        if (controller == null)
        {
            return;
        }

        controller.GetStringInfoText(0);
    }
}
