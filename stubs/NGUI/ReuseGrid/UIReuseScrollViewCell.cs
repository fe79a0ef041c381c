// Stand-in for the NGUI reuse-grid add-on (not available here): one row of a UIReuseGrid, filled from its data.
using UnityEngine;

public abstract class UIReuseScrollViewCell : MonoBehaviour
{
    public abstract void UpdateData(IReuseCellData CellData);
}
