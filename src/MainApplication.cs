/*
 * Boots the app through a three-state scene state machine and handles app lifecycle events. On
 * pause or quit it sends the POP ranking, saves the current building and logs an analytics event.
 * On regaining focus after a pause longer than Constants.PauseDelay, it reloads scene 0 to
 * restart.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainApplication : MonoBehaviour
{
    public enum SceneState
    {
        Initialize = 0,
        LogIn = 1,
        Game = 2
    }

    public Transform GameMainNode;

    public Camera2D MainCamera;

    [HideInInspector]
    public GameMain main;

    [HideInInspector]
    public StateMachine<SceneState> _stateMachine;

    public float cameraSensibility = 3f;

    protected float pauseTimer = float.MaxValue;

    [HideInInspector]
    public Dictionary<int, GOS_AppHelper.CustomADInfo> ADs = new Dictionary<int, GOS_AppHelper.CustomADInfo>();

    private void Awake()
    {
        _stateMachine = new StateMachine<SceneState>(this);
        _stateMachine.Register(SceneState.Initialize, new InitializeState());
        _stateMachine.Register(SceneState.LogIn, new LogInState());
        _stateMachine.Register(SceneState.Game, new GameState());
        _stateMachine.Run(SceneState.Initialize);
        // Timing starts at launch, so a focus event before any pause is compared against startup
        // time.
        pauseTimer = Time.realtimeSinceStartup;
    }

    protected void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Reads main.CurrentBuilding, so main must be set before the app is paused or quit.
            GOS_AppHelper.Instance.Rank_SendRankingPoint(main.CurrentBuilding.Stat.POP, main.CurrentBuilding.Stat.Nickname, null);
            SaveGameData.Save(main.CurrentBuilding);
            SocialService.LogAnalytics("App_Close", "Close", "Pause");
            Debug.Log("------app pause: " + Time.realtimeSinceStartup);
            pauseTimer = Time.realtimeSinceStartup;
        }
    }

    protected void OnApplicationQuit()
    {
        GOS_AppHelper.Instance.Rank_SendRankingPoint(main.CurrentBuilding.Stat.POP, main.CurrentBuilding.Stat.Nickname, null);
        SaveGameData.Save(main.CurrentBuilding);
        SocialService.LogAnalytics("App_Close", "Close", "Close");
        Debug.Log("------app quit: ");
    }

    protected void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            Debug.Log("------app OnApplicationFocus: " + Time.realtimeSinceStartup);
            // For example, with a PauseDelay of 60 and a pause at 100 s, focus at 170 s reloads
            // and focus at 130 s does not; float.MaxValue never triggers a reload.
            if (pauseTimer + Constants.PauseDelay < Time.realtimeSinceStartup)
            {
                SceneManager.LoadScene(0);
            }
            // Back in focus: the next absence is timed from its own pause.
            pauseTimer = float.MaxValue;
        }
    }
}
