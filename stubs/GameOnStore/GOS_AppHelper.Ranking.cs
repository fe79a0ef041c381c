// Stand-in for the GameOnStore SDK (the game's server and store SDK, not available here): the weekly
// ranking, kept from the points sent to it (one file in the data folder, so a restart sees them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public partial class GOS_AppHelper
{
    private const string RankingFile = "GOS_Ranking.json";

    /// <summary>
    /// Keeps the points as this week's points of the nickname (the last value sent counts).
    /// </summary>
    public void Rank_SendRankingPoint(double points, string nickname, Action<bool> onComplete)
    {
        bool sent = !string.IsNullOrEmpty(nickname);
        if (sent)
        {
            Dictionary<int, Dictionary<string, double>> weeks = LoadRanking();
            int week = CurrentWeek();
            if (!weeks.ContainsKey(week))
                weeks[week] = new Dictionary<string, double>();
            weeks[week][nickname] = points;
            File.WriteAllText(RankingPath(), JsonConvert.SerializeObject(weeks));
        }

        if (onComplete != null)
            Later(() => onComplete(sent));
    }

    /// <summary>
    /// Answers {"data": {"rank", "accPoint" (when the nickname has points this week), "time": {"tickTime"
    /// (end of the week, UTC ticks)}, "top": [{"rank", "accPoint", "nickname"}] (best count)}}, all as strings.
    /// </summary>
    public void Rank_GetWeeklyRanking(int count, string nickname, Action<bool, Dictionary<string, object>> onComplete)
    {
        int week = CurrentWeek();
        List<KeyValuePair<string, double>> ranking = WeekRanking(week);

        Dictionary<string, object> data = new Dictionary<string, object>();
        int myIndex = ranking.FindIndex(entry => entry.Key == nickname);
        if (myIndex >= 0)
        {
            data["rank"] = (myIndex + 1).ToString();
            data["accPoint"] = ranking[myIndex].Value.ToString();
        }
        data["time"] = new Dictionary<string, object>() { { "tickTime", WeekStartTicks(week + 1).ToString() } };

        List<object> top = new List<object>();
        for (int i = 0; i < ranking.Count && i < count; ++i)
        {
            top.Add(new Dictionary<string, object>()
            {
                { "rank", (i + 1).ToString() },
                { "accPoint", ranking[i].Value.ToString() },
                { "nickname", ranking[i].Key }
            });
        }
        data["top"] = top;

        Later(() => onComplete(true, new Dictionary<string, object>() { { "data", data } }));
    }

    /// <summary>
    /// Answers {"data": {"rank": long (0 when the nickname had no points), "weekly": long (the week)}} for
    /// last week.
    /// </summary>
    public void Rank_GetLastMyWeeklyRanking(string nickname, Action<bool, Dictionary<string, object>> onComplete)
    {
        int week = CurrentWeek() - 1;
        int myIndex = WeekRanking(week).FindIndex(entry => entry.Key == nickname);

        Dictionary<string, object> data = new Dictionary<string, object>()
        {
            { "rank", (long)(myIndex + 1) },
            { "weekly", (long)week }
        };
        Later(() => onComplete(true, new Dictionary<string, object>() { { "data", data } }));
    }

    private List<KeyValuePair<string, double>> WeekRanking(int week)
    {
        Dictionary<string, double> points;
        if (!LoadRanking().TryGetValue(week, out points))
            return new List<KeyValuePair<string, double>>();
        return points.OrderByDescending(entry => entry.Value).ToList();
    }

    private static Dictionary<int, Dictionary<string, double>> LoadRanking()
    {
        string path = RankingPath();
        if (!File.Exists(path))
            return new Dictionary<int, Dictionary<string, double>>();
        return JsonConvert.DeserializeObject<Dictionary<int, Dictionary<string, double>>>(File.ReadAllText(path));
    }

    private static string RankingPath()
    {
        return Path.Combine(Application.persistentDataPath, RankingFile);
    }

    /// <summary>
    /// Weeks run Monday to Monday (UTC), counted from 0001-01-01, a Monday.
    /// </summary>
    private static int CurrentWeek()
    {
        return (int)(DateTime.UtcNow.Ticks / (TimeSpan.TicksPerDay * 7));
    }

    private static long WeekStartTicks(int week)
    {
        return week * TimeSpan.TicksPerDay * 7;
    }
}
