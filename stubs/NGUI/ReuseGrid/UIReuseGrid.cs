// Stand-in for the NGUI reuse-grid add-on (not available here): a list that makes one cell per item
// from the cell template the scene gives it.
using System.Collections.Generic;
using UnityEngine;

public class UIReuseGrid : MonoBehaviour
{
    /// <summary>
    /// The cell every item is copied from (kept inactive by the scene).
    /// </summary>
    public UIReuseScrollViewCell CellTemplate;

    List<UIReuseScrollViewCell> cells = new List<UIReuseScrollViewCell>();
    List<IReuseCellData> items = new List<IReuseCellData>();

    /// <summary>
    /// Makes a cell for the item under the grid and fills it. The flag (reposition the list)
    /// has nothing to do here.
    /// </summary>
    public void AddItem(IReuseCellData data, bool reposition = true)
    {
        GameObject go = Object.Instantiate(CellTemplate.gameObject) as GameObject;
        go.name = CellTemplate.name + "_" + cells.Count;
        go.transform.parent = transform;
        go.SetActive(true);

        UIReuseScrollViewCell cell = go.GetComponent<UIReuseScrollViewCell>();
        cells.Add(cell);
        items.Add(data);
        cell.UpdateData(data);
    }

    public UIReuseScrollViewCell[] GetCellList()
    {
        return cells.ToArray();
    }

    public void UpdateAllCellData()
    {
        for (int i = 0; i < cells.Count; i++)
            cells[i].UpdateData(items[i]);
    }

    /// <summary>
    /// Removes every cell and item. The flag (scroll back to the top) has nothing to do here.
    /// </summary>
    public void ClearItem(bool resetPosition = true)
    {
        for (int i = 0; i < cells.Count; i++)
            Object.Destroy(cells[i].gameObject);

        cells.Clear();
        items.Clear();
    }
}
