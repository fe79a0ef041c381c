// Stand-in for the NGUI reuse-grid add-on (not available here): the data of one row of a UIReuseGrid.
public interface IReuseCellData
{
    int Index { get; set; }
}
