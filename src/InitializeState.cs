/*
 * Does the app's one-time setup on entry: sets frame rate, screen sleep and touch settings,
 * attaches a GameMain component to the main node and initializes it with the scene's UIManager and
 * camera, links the manager back to it, logs whether a save exists and moves on to LogIn.
 */
using GameOnStore;
using UnityEngine;
using UnityEngine.UI;

public class InitializeState : State<MainApplication>
{
    protected override void OnEnter()
    {
        Application.targetFrameRate = 40;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Input.multiTouchEnabled = false;

        if (self.GameMainNode == null)
        {
            Debug.LogError("GameMain node error: in AppStarer");
        }

        UIManager mgr = GameObject.Find(Constants.UIRoot).GetComponent<UIManager>();
        self.main = self.GameMainNode.gameObject.AddComponent<GameMain>();
        self.main.Init(mgr, self.MainCamera);

        if (mgr != null)
        {
            mgr.Init(self.main);
            mgr.GetController().ChangeBuildingBG(self.main.CurrentBuilding.Stat.NowBuilding);
        }


        // An existing player is recognised by a non-empty nickname; the event value is "Existing"
        // or "New".
        SocialService.LogAnalytics("Account_Check", "Success", !string.IsNullOrEmpty(SaveGameData.data.NickName) ? "Existing" : "New");
        
        GoNextState();
    }

    private void GoNextState()
    {
        self._stateMachine.Run(MainApplication.SceneState.LogIn);
    }
}
