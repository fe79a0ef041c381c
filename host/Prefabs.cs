// The start: the prefabs the game loads with Resources.Load, built in code with the components its
// scripts look up. Character prefabs are registered for every resource name the tables give.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using static SceneKit;

public static class Prefabs
{
    // Row prefabs the staff and tower windows copy (prefab references of those windows).
    public const string StaffManagerElement = "Prefabs/UI/StaffManagerElement";
    public const string StaffAdvisorElement = "Prefabs/UI/StaffAdvisorElement";
    public const string TowerElement = "Prefabs/UI/TowerElement";

    public static void Register()
    {
        EngineHost.RegisterPrefab(Constants.PrefabFloor, root => LayOutFloor(root.AddComponent<Floor>()));
        EngineHost.RegisterPrefab(Constants.PrefabUIFloorType1, FloorUI);
        EngineHost.RegisterPrefab(StaffManagerElement, root => root.AddComponent<StaffManagerElementWin>());
        EngineHost.RegisterPrefab(StaffAdvisorElement, StaffAdvisorRow);
        EngineHost.RegisterPrefab(TowerElement, TowerRow);

        Dictionary<string, JObject> groups = new Dictionary<string, JObject>();
        foreach (JObject group in TableRows("IdolGroupInfoTable"))
            groups[(string)group["ID"]] = group;
        foreach (JObject shape in TableRows("IdolShapeInfoTable"))
        {
            JObject group;
            groups.TryGetValue((string)shape["GroupID"], out group);
            EngineHost.RegisterPrefab(Constants.PrefixIdol + (string)shape["ResName"], root => Idol(root, shape, group));
        }

        foreach (string name in ResNames("NpcInfoTable"))
            EngineHost.RegisterPrefab(Constants.PrefixNPC + name, root => Walker(root));
        foreach (string name in ResNames("EventNPCRewardInfoTable"))
            EngineHost.RegisterPrefab(Constants.PrefixNPC + name, root => Walker(root).gameObject.AddComponent<EventNPC>());
        foreach (string name in ResNames("VIPInfoTable"))
            EngineHost.RegisterPrefab(Constants.PrefixVIP + name, root => Walker(root));
        foreach (string name in ResNames("AdvisorInfoTable"))
            EngineHost.RegisterPrefab(Constants.PrefixAdvisor + name, root => Walker(root));

        // Effects: nothing in them is looked up.
        foreach (string effect in new string[] { Constants.EffCharSpawn, Constants.EffManuallGain, Constants.EffTwinkle,
            Constants.EffUpgrade, Constants.EffRewardNPCCoin, Constants.EffRewardNPCPOP, Constants.EffOffLineReward })
        {
            EngineHost.RegisterPrefab(effect, root => { });
        }
    }

    // Where a floor's characters stand and walk, and the corner its panel hangs from.
    public static void LayOutFloor(Floor floor)
    {
        floor.CharPos.localPosition = new Vector3(0f, -1f, 0f);
        floor.CharPosLeft.localPosition = new Vector3(-2.5f, -1f, 0f);
        floor.CharPosRight.localPosition = new Vector3(2.5f, -1f, 0f);
        floor.UIPositionLT.localPosition = new Vector3(-3.6f, 2f, 0f);
    }

    // A floor's panel: what shows while the floor is open sits under OpenUIRoot, the opening offer
    // under its button, each bar's parts under the bar.
    static void FloorUI(GameObject root)
    {
        DummyFloorWin win = root.AddComponent<DummyFloorWin>();
        Nest(win, "OpenUIRoot", "Name", "Profit", "ProfitDigit", "Upgrade", "GainProfitBtn", "GradeIcon",
            "AdvisorBoostRoot", "EnableUpgradeEffect");
        Nest(win, "TimeProgressRoot", "TimeProgress", "RemainTime");
        Nest(win, "LevelProgressRoot", "LevelProgress", "Level");
        Nest(win, "Upgrade", "UpgradeCost", "UpgradeCostDigit");
        Nest(win, "GainProfitBtn", "GainTextLabel");
        Nest(win, "AdvisorBoostRoot", "AdvisorBoostLabel");
        Nest(win, "OpenFloorBtn", "OpenFloorIcon", "OpenFloorBG", "OpenFloorName", "OpenFloorCost", "OpenFloorCostDigit");
        win.OpenEffect.gameObject.SetActive(false);
        win.EnableUpgradeEffect.gameObject.SetActive(false);
    }

    static void StaffAdvisorRow(GameObject root)
    {
        StaffAdvisorElementWin row = root.AddComponent<StaffAdvisorElementWin>();
        Items<UISprite>(row, "AdvisorsOn", Constants.AdvisorMaxLevel, root.transform);
        Items<UISprite>(row, "AdvisorsOff", Constants.AdvisorMaxLevel, root.transform);
        Items<UILabel>(row, "BoostLevLabel", Constants.AdvisorMaxLevel, root.transform);
    }

    // Four buildings a row.
    static void TowerRow(GameObject root)
    {
        TowerElementWin row = root.AddComponent<TowerElementWin>();
        Items<UISprite>(row, "Elements", 4, root.transform);
        Items<UIButton>(row, "ElementsButtons", 4, root.transform);
        Items<UILabel>(row, "TestLabel", 4, root.transform);
    }

    // The idol group: tapped through its collider; its animator plays the clips the tables name
    // (the skin's, the group's idle and touch clips).
    static void Idol(GameObject root, JObject shape, JObject group)
    {
        root.AddComponent<IdolCharacters>();
        root.AddComponent<BoxCollider2D>().size = new Vector2(3f, 2.5f);

        List<string> clips = new List<string>();
        clips.Add((string)shape["SkinAnimName"]);
        if (group != null)
        {
            clips.Add((string)group["DefAnimName"] + 1);
            for (int i = 1; i <= (int)group["MaxInteractionAnimNum"]; i++)
                clips.Add((string)group["InteractionAnimName"] + i);
        }
        RuntimeAnimatorController controller = new RuntimeAnimatorController();
        controller.animationClips = clips.ConvertAll(name => new AnimationClip { name = name }).ToArray();
        Child<Animator>(root.transform, "Body").runtimeAnimatorController = controller;
    }

    // NPCs, VIPs and advisors get their script when they are added; the prefab carries what a tap
    // hits.
    static BoxCollider2D Walker(GameObject root)
    {
        return root.AddComponent<BoxCollider2D>();
    }

    // The rows of a table of src/Resources/Tables.
    public static List<JObject> TableRows(string table)
    {
        List<JObject> rows = new List<JObject>();
        string file = Path.Combine(EngineHost.ResourcesPath, "Tables", table + ".json");
        if (!File.Exists(file))
            return rows;
        foreach (JProperty row in JObject.Parse(File.ReadAllText(file)).Properties())
        {
            if (row.Value is JObject)
                rows.Add((JObject)row.Value);
        }
        return rows;
    }

    static List<string> ResNames(string table)
    {
        List<string> names = new List<string>();
        foreach (JObject row in TableRows(table))
        {
            string name = (string)row["ResName"];
            if (!string.IsNullOrEmpty(name) && !names.Contains(name))
                names.Add(name);
        }
        return names;
    }
}
