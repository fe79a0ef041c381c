/*
 * Prepares a play session on entry. It loads the saved building or starts a new one, depending on
 * StartWithLoadFile. It then initializes the building window, applies the saved language, sets up
 * the HUD's starter-pack and event UI, binds revenue, starts the background music, logs a lobby
 * event and caps the effect count.
 */
using GameOnStore;
using UnityEngine;

public class GameState : State<MainApplication>
{
    protected override void OnEnter()
    {
        if (self.main.StartWithLoadFile)
        {
            self.main.CurrentBuilding.LoadAndStart(SaveGameData.data, self.main.UIMgr);
        }
        else
        {
            self.main.CurrentBuilding.SetupNewGame(self.main.UIMgr);
        }
        DummyBuildingWin buildWin = self.main.UIMgr.GetWindow(WinNames.BuildingWin) as DummyBuildingWin;
        buildWin.Init(self.main.UIMgr);



        self.main.UIMgr.ChangeLanauge(self.main.CurrentBuilding.Stat.Language);

        DummyHUD hud = self.main.UIMgr.GetWindow(WinNames.TopHUD) as DummyHUD;
        hud.SetupStarterPackUI();
        hud.SetupEventUI((int)SocialService.EventActive);
        self.main.UIMgr.BindTotalRevenue();

        // Setup must run before PlayBGM, because PlayBGM reads EnableSound from the stat stored
        // here.
        SoundService.Instance.Setup(self.main.UIMgr.GetController().GetStat());
        SoundService.Instance.PlayBGM("bgm");


        SocialService.LogAnalytics("Lobby");

        // for booster effect
        Singleton<EffResHolder>.Get().SetLimitCount(15);
    }
}
