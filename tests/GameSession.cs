using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One game started through the host's own scene and command code, with its own data folder.
/// </summary>
public sealed class GameSession : IDisposable
{
    public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public GameHost Host { get; private set; }
    public string Output { get; private set; }

    public GameSession(string scene = null)
    {
        Start(scene);
    }

    /// <summary>Starts (again) from scene 0, or the named scene, with the same data folder, as the player reopening the app.</summary>
    public void Start(string scene = null)
    {
        Host = GameHost.Start(DataFolder, null, scene);
        Output = Host.StartOutput;
    }

    /// <summary>Runs host commands and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        string printed = string.Empty;
        foreach (string command in commands)
            printed += Host.Run(command);
        Output += printed;
        return printed;
    }

    /// <summary>Consent, loading, idol group 0 and a nickname: the game runs with floor 1 open.</summary>
    public void StartNewGame(string nickname = "Tester")
    {
        Run("tap UI Root/GDPRWin OnClickConfirm", "wait 2");
        Run("tap UI Root/IdolSelectWin/Grid/IdolSelectElementWin_0 Click", "tap UI Root/IdolSelectWin Select");
        Run("type UI Root/InputNicknameWin/MyInput " + nickname, "tap UI Root/InputNicknameWin OnFreeSubmit", "wait 1");
    }

    public MainApplication App
    {
        get { return GameHost.Find("MainApplication").GetComponent<MainApplication>(); }
    }

    public Building Building
    {
        get { return App.main.CurrentBuilding; }
    }

    public GameStat Stat
    {
        get { return Building.Stat; }
    }

    public T Window<T>(string name) where T : UIElement
    {
        return App.main.UIMgr.GetWindow(name) as T;
    }

    public bool IsOpen(string name)
    {
        UIElement window = App.main.UIMgr.GetWindow(name);
        return window != null && window.gameObject.activeInHierarchy;
    }

    public void Dispose()
    {
        EngineHost.Reset();
        if (Directory.Exists(DataFolder))
            Directory.Delete(DataFolder, true);
    }
}
