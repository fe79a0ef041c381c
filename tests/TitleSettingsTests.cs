/*
 * Drives a scripted game session through tap, wait, show and gui commands, then checks the text it
 * returns, the output log, saved preferences and game state. The tests cover four areas: policy
 * consent on the title screen, settings that persist across a restart, debug windows acting on a
 * floor, and the ads example scenes. Each test owns one GameSession in a using block, so it is
 * disposed when the test ends.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TitleSettingsTests
{
    /// <summary>
    /// Used both to look up the floor panel's component and as the prefix for commands tapped on
    /// that panel.
    /// </summary>
    const string FloorPanel = "UI Root/DummyBuildingWin/FloorUIType1(Clone)#0";

    [Fact]
    public void TitleOpensPolicyUrlsAndStoredConsentSkipsTheWindowNextStart()
    {
        using (var game = new GameSession())
        {
            string opened = game.Run("tap UI Root/GDPRWin OnClickPrivacyPolicies", "tap UI Root/GDPRWin OnClickEula");
            Assert.Contains("OpenURL https://policies.example/privacy-policy", opened);
            Assert.Contains("OpenURL https://policies.example/terms-of-use", opened);

            // The stored consent flag is checked only after this wait.
            game.Run("tap UI Root/GDPRWin OnClickConfirm", "wait 2");
            Assert.Equal(1, PlayerPrefs.GetInt("GDPR", 0));

            // Starting again in the same session keeps the saved GDPR value of 1, so this start
            // must skip the consent window and show the loading window.
            game.Start();
            string shown = game.Run("show");
            Assert.DoesNotContain("Agree_Policy", game.Output);
            Assert.DoesNotContain("window GDPRWin", shown);
            Assert.Contains("window LoadingWin", shown);
            game.Run("wait 2");
            // A 2-second wait is enough for the state machine to move from loading to the Game
            // state.
            Assert.Equal(MainApplication.SceneState.Game, game.App._stateMachine.CurrentKey);
        }
    }

    [Fact]
    public void SettingsApplySoundAndLanguageOnCloseAndKeepThemAfterRestart()
    {
        using (var game = new GameSession())
        {
            game.StartNewGame();
            game.Run("tap UI Root OpenSettingWindow");
            Assert.Contains("VersionLabel: v1.0.0", game.Run("show"));
            Assert.Contains("OpenURL https://example.com/review", game.Run("tap UI Root/PopupSettingWin OnClickReviewButton"));

            // Tapping the button named SoundOnButton is what turns sound off here, as the checks
            // after the restart show.
            game.Run("tap UI Root/PopupSettingWin/SoundOnButton OnClickSoundOnButton", "tap UI Root/PopupSettingWin OnClickRightLanguageButton");
            string open = game.Run("show");
            Assert.Contains("LanguageLabel: English", open);
            Assert.Contains("music bgm", open);
            // While the window is open, the floor name still uses the old language and music keeps
            // playing, so both settings take effect only on Hide.
            Assert.Contains("OpenFloorName: 가게 2", open);

            game.Run("tap UI Root/PopupSettingWin Hide");
            string closed = game.Run("show");
            Assert.DoesNotContain("music bgm", closed);
            Assert.Contains("OpenFloorName: Store 2", closed);

            // Quitting before restarting makes the next checks read the settings that were saved,
            // not values still in memory.
            game.Run("quit");
            game.Start();
            game.Run("wait 2");
            Assert.Equal(LanguageType.Eng, game.Stat.Language);
            Assert.False(game.Stat.EnableSound);
            Assert.DoesNotContain("music bgm", game.Run("show"));

            // The two left-language presses must end on Korean, and SoundOffButton turns sound
            // back on. Both changes again show only after Hide.
            game.Run("tap UI Root OpenSettingWindow", "tap UI Root/PopupSettingWin/SoundOffButton OnClickSoundOffButton",
                "tap UI Root/PopupSettingWin OnClickLeftLanguageButton", "tap UI Root/PopupSettingWin OnClickLeftLanguageButton",
                "tap UI Root/PopupSettingWin Hide");
            string back = game.Run("show");
            Assert.Contains("music bgm", back);
            Assert.Contains("OpenFloorName: 가게 2", back);
            Assert.Equal(LanguageType.Kor, game.Stat.Language);
        }
    }

    [Fact]
    public void DebugWindowsChangeSkinListBoostsAndAddAndRaiseVip()
    {
        using (var game = new GameSession())
        {
            game.StartNewGame();
            // The panel exists only after a new game has started, so it is looked up after
            // StartNewGame.
            DummyFloorWin panel = GameHost.Find(FloorPanel).GetComponent<DummyFloorWin>();
            game.Run("tap UI Root OpenDebugTowerWin", "tap UI Root/TowerWin/RootGrid/TowerElement(Clone)/ElementsButtons_1 Btn2Click");
            // Each tower element button sets its own background sprite on the panel, and the next
            // tap switches it back.
            Assert.Equal("floor_ui_2", panel.BGSkin.spriteName);
            game.Run("tap UI Root/TowerWin/RootGrid/TowerElement(Clone)/ElementsButtons_0 Btn1Click");
            Assert.Equal("floor_ui_1", panel.BGSkin.spriteName);

            // Without the 30 a VIP costs, none comes.
            game.Run("tap " + FloorPanel + " TestAddManager");
            Assert.DoesNotContain("vip_1", game.Run("show"));

            // 30 buys the VIP, 100 its second grade: seven collections of 20.
            for (int i = 0; i < 7; i++)
                game.Run("wait 2.1", "tap " + FloorPanel + "/OpenUIRoot/GainProfitBtn GainProfit");
            game.Run("tap " + FloorPanel + " TestAddManager", "tap " + FloorPanel + " TestLevelupVIP");
            // Seven collections give 7 × 20 = 140. Buying the VIP for 30 and raising it for 100
            // leaves the 10 checked here.
            Assert.Equal(10, game.Stat.GetMoney(MoneyType.Money));

            game.Run("tap UI Root OpenDebugBoostInfoWin", "tap UI Root/DebugBoostInfoWin Show1F");
            string shown = game.Run("show");
            Assert.Contains("FloorLabel: 1층", shown);
            // The string holds the escaped sequence backslash-n, not a line break, so the label's
            // text is matched as it is.
            Assert.Contains("ALLDPS = 15\\nDPS = 15\\nprofit = 30\\nCooltime = 2", shown);
            Assert.Contains("VIP : targetfloor 1 : level 2", shown);
            Assert.Contains("world FloorRoot/vip_1 (VIP)", shown);
        }
    }

    [Fact]
    public void AdsExampleButtonsReachTheSdkAndSwitchScenes()
    {
        using (var game = new GameSession("ZalnotroExampleScene01"))
        {
            // The first Show comes before any Load, so it must report that the rewarded ad is not
            // loaded. The later Show succeeds and fires the reward callback.
            string videos = game.Run("wait 0.1", "gui Video - Show", "gui Video - Load", "gui Video - IsLoaded", "gui Video - Show",
                "gui Video - LoadAll", "gui getUnitStatus");
            Assert.Contains("[Zalnotro] Initialize YOUR_MEDIA_ID", game.Output);
            Assert.Contains("RewardedVideoAd is not loaded", videos);
            Assert.Contains("ZalnotroExample.OnRewardedVideoAdLoadedCallback", videos);
            Assert.Contains("IsLoaded - returned isLoaded: True", videos);
            Assert.Contains("ZalnotroExample.OnRewardedCallback - sender: Zalnotro.Ads.RewardedVideoAd", videos);
            Assert.Contains("ZalnotroExample - RewardedVideoAd.Show", videos);
            Assert.Contains("result : UnitId: YOUR_REWARDED_VIDEO_AD_UNIT_ID, IsLoaded: True", videos);

            // The example of the first scene lets go of its handlers when the second replaces it.
            string second = game.Run("gui Change Scene #2", "wait 0.1");
            Assert.Contains("[Zalnotro] Initialize", second);
            Assert.Single(Regex.Matches(second, "OnCrossPromotionInitializationSucceededCallback"));
            // Exactly one example object may remain after the scene change. A second one would
            // also answer the offerwall callbacks below.
            Assert.Single(Object.FindObjectsOfType<ZalnotroExample>());
            string offerwall = game.Run("gui Offerwall - Show");
            Assert.Single(Regex.Matches(offerwall, "ZalnotroExample.OnOfferwallAdOpenedCallback"));
            Assert.Contains("ZalnotroExample.OnOfferwallAdClosedCallback", offerwall);
            Assert.Contains("ZalnotroExample - OfferwallAd.Show", offerwall);

            // Switching back to the first scene must also fire the initialization callback only
            // once.
            Assert.Single(Regex.Matches(game.Run("gui Change Scene #1", "wait 0.1"), "OnCrossPromotionInitializationSucceededCallback"));
        }
    }
}
