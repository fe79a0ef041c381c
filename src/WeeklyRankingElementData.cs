/// <summary>
/// Holds one weekly ranking row as server strings plus its list Index and controller.
/// WeeklyRankingWin builds these, and WeeklyRankingElementWin renders them.
/// </summary>
public class WeeklyRankingElementData : IReuseCellData
{
    public int Index { get; set; }
    public UIController Controller;
    public string Rank { get; set; }
    public string AccPoint { get; set; }
    public string NickName { get; set; }


    public WeeklyRankingElementData(UIController controller, string rank, string accPoint, string nickname)
    {
        Controller = controller;
        Rank = rank;
        AccPoint = accPoint;
        NickName = nickname;
    }
}
