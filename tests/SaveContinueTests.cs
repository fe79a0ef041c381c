/*
 * Covers saving on pause and quit, continuing a save in a restarted host, the offline reward, the
 * reload after a long pause, and the back button with its exit window. The save is gri.dat in the
 * session's data folder. AwayFor rewrites that file with an earlier LastPlayedTime to stand for
 * time away, and game.Start starts a new host over the same folder, as reopening the app would.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

public class SaveContinueTests
{
    const string Floor = "tap UI Root/DummyBuildingWin/FloorUIType1(Clone)#";

    static string SaveFile(GameSession game)
    {
        return Path.Combine(game.DataFolder, "gri.dat");
    }

    // The player is away: the save's last play time is set back by the given seconds.
    static void AwayFor(GameSession game, double seconds)
    {
        // Callers pause first so the file holds the current game. Load fills the static
        // SaveGameData.data. 3600 seconds are 36,000,000,000 ticks taken off LastPlayedTime, and
        // the file is overwritten with BinaryFormatter.
        SaveGameData.Load();
        SaveGameData.data.LastPlayedTime -= TimeSpan.FromSeconds(seconds).Ticks;
        using (FileStream file = File.Create(SaveFile(game)))
            new BinaryFormatter().Serialize(file, SaveGameData.data);
    }

    [Fact]
    public void PauseAndQuitSaveAndSendThePopButNothingIsSavedBeforeANickname()
    {
        using (var game = new GameSession())
        {
            // Before a nickname is given, pausing writes no save.
            game.Run("tap UI Root/GDPRWin OnClickConfirm", "wait 2", "pause", "resume");
            Assert.False(File.Exists(SaveFile(game)));

            game.Run("tap UI Root/IdolSelectWin/Grid/IdolSelectElementWin_0 Click", "tap UI Root/IdolSelectWin Select",
                "type UI Root/InputNicknameWin/MyInput Tester", "tap UI Root/InputNicknameWin OnFreeSubmit", "wait 1");
            // Once the game has started, a pause saves the game and writes the player's POP to
            // GOS_Ranking.json as "Tester":7.0.
            game.Stat.POP = 7;
            game.Run("pause");
            Assert.True(File.Exists(SaveFile(game)));
            Assert.Contains("\"Tester\":7.0", File.ReadAllText(Path.Combine(game.DataFolder, "GOS_Ranking.json")));

            game.Stat.POP = 9;
            // Quitting saves too: both the save and the ranking hold POP 9.
            game.Run("resume", "quit");
            Assert.True(SaveGameData.Load());
            Assert.Equal(9, SaveGameData.data.POP);
            Assert.Contains("\"Tester\":9.0", File.ReadAllText(Path.Combine(game.DataFolder, "GOS_Ranking.json")));
        }
    }

    [Fact]
    public void ContinueLoadsTheSavedGame()
    {
        using (var game = new GameSession())
        {
            game.StartNewGame();
            // With this money and these diamonds, the commands below open floor 2, upgrade floor
            // 1, run the debug manager, VIP, grade and boost commands, switch the language and
            // change the sound setting.
            game.Stat.SetMoney(MoneyType.Money, 100000);
            game.Stat.SetMoney(MoneyType.Diamond, 20);
            game.Run(Floor + "1/OpenFloorBtn OpenFloor", Floor + "0/OpenUIRoot/Upgrade UpgradeFloor",
                Floor + "0 TestAddManager", Floor + "0 TestLevelupVIP", "tap UI Root debugUpgradeBiz", "tap UI Root debugChargeBoost",
                "tap UI Root OpenSettingWindow", "tap UI Root/PopupSettingWin OnClickRightLanguageButton",
                "tap UI Root/PopupSettingWin OnClickSoundOnButton", "back", "wait 1");
            // The 19 diamonds expected after the restart are the 20 set above less one.
            Assert.True(game.App.main.AddAdvisor(3, 1, false));
            game.Stat.AddHaveSkinsID(2);
            game.Stat.AddBuyRewardNPCID(1);
            GameStat saved = game.Stat;
            double money = saved.GetMoney(MoneyType.Money), revenue = saved.GetMoney(MoneyType.TotalRevenue);
            // Floor 2's countdown is kept so that the time it shows after the restart can be
            // checked.
            float remain = game.Building.GetFloor(2).Gainer.RemainTime;
            game.Run("pause");
            AwayFor(game, 3600);

            // The restart builds a new GameStat, so every value below comes from the save.
            game.Start();
            string shown = game.Run("wait 1", "show");
            GameStat stat = game.Stat;
            Assert.NotSame(saved, stat);
            Assert.Equal(money, stat.GetMoney(MoneyType.Money));
            Assert.Equal(19, stat.GetMoney(MoneyType.Diamond));
            Assert.Equal(revenue, stat.GetMoney(MoneyType.TotalRevenue));
            // Compared as arrays so that one failure shows all six values: the name, the idol and
            // skin, grade 2, English and sound off.
            Assert.Equal(new object[] { "Tester", saved.IdolID, saved.NowIdolSkinID, 2, LanguageType.Eng, false },
                new object[] { stat.Nickname, stat.IdolID, stat.NowIdolSkinID, stat.BizGrade, stat.Language, stat.EnableSound });
            Assert.Contains(2, stat.GetHaveSkinsID());
            Assert.Equal(saved.GetHaveSkinsID(), stat.GetHaveSkinsID());
            Assert.Contains(1, stat.GetBuyRewardNPCID());
            Assert.Equal(saved.GetBuyRewardNPCID(), stat.GetBuyRewardNPCID());
            Assert.Contains(304, stat.GetBuyBoostShopInfoID());
            Assert.Equal(saved.GetBuyBoostShopInfoID(), stat.GetBuyBoostShopInfoID());
            Assert.Equal(1, stat.GetAdvisorLevel(3));
            Assert.Equal(2, game.Building.NPCsManager.GetVIP(1).Level);
            Assert.Contains("floor 3: Closed, level 1", shown);
            Assert.Equal(2, game.Building.GetFloor(1).Level);
            Floor floor2 = game.Building.GetFloor(2);
            Assert.Equal(FloorState.Open, floor2.State);
            // After the restart and its 1-second wait, the countdown is within about a second of
            // where it stood when saved.
            Assert.InRange(floor2.Gainer.RemainTime, remain - 1.5f, remain - 0.5f);
            // With sound off, the printout holds no music.
            Assert.DoesNotContain("music", shown);

            // Guests come with upgrades: floor 1's level-2 guest, none on the closed floors.
            Assert.Equal(new[] { "npc_2" }, game.Building.GetFloorRoot().Cast<UnityEngine.Transform>()
                .Select(child => child.name).Where(name => name.StartsWith("npc_")));
            // The offline reward counts the grade's boost: the DPS shown, times the hour away.
            double dps = game.Building.GetDPS();
            game.Run("tap UI Root/" + WinNames.OfflineRewardWin + " OnClickCloseButton");
            // The range allows up to 10 seconds more of DPS than the hour away.
            Assert.InRange(game.Stat.GetMoney(MoneyType.Money) - money, dps * 3600, dps * 3610);
        }
    }

    [Fact]
    public void ASaveWithoutItsRewardNpcListIsContinuedAndSavedAgain()
    {
        using (var game = new GameSession())
        {
            game.StartNewGame();
            game.Run("pause");
            // A save with no reward NPC list must still continue, and the next pause must save
            // without an exception.
            SaveGameData.data.BuyRewardNPCID = null;
            using (FileStream file = File.Create(SaveFile(game)))
                new BinaryFormatter().Serialize(file, SaveGameData.data);

            game.Start();
            game.Run("wait 1");
            game.Stat.POP = 5;
            Assert.DoesNotContain("Exception", game.Run("pause"));
            Assert.True(SaveGameData.Load());
            Assert.Equal(5, SaveGameData.data.POP);
        }
    }

    [Fact]
    public void OfflineRewardPaysDpsTimesTimeAwayOnCloseAndTwiceThatAfterTheVideo()
    {
        using (var game = new GameSession())
        {
            game.StartNewGame();
            // The same game is sent away twice: first closing the reward window, then taking the
            // video.
            foreach (string button in new[] { "OnClickCloseButton", "OnClickRewardVideo" })
            {
                game.Run("pause");
                AwayFor(game, 3600);
                game.Start();
                game.Run("wait 2");
                Assert.True(game.IsOpen(WinNames.OfflineRewardWin));
                // The hour away is shown as "1hours 0mins".
                Assert.Equal("1hours 0mins", game.Window<OfflineRewardWin>(WinNames.OfflineRewardWin).TimeLabel.text);
                double money = game.Stat.GetMoney(MoneyType.Money), reward = game.Building.GetDPS() * 3600;
                game.Run("tap UI Root/" + WinNames.OfflineRewardWin + " " + button);

                double rate = button == "OnClickRewardVideo" ? 2 : 1;
                // The video doubles the reward. The upper bound allows 10 seconds more of DPS,
                // times the same rate.
                Assert.InRange(game.Stat.GetMoney(MoneyType.Money) - money, reward * rate, (reward + game.Building.GetDPS() * 10) * rate);
                Assert.False(game.IsOpen(WinNames.OfflineRewardWin));
            }
        }
    }

    [Fact]
    public void FocusAfterAPauseLongerThanPauseDelayReloadsSceneZero()
    {
        using (var game = new GameSession())
        {
            game.StartNewGame();
            MainApplication app = game.App;
            // A 10-second pause is short, so resuming keeps the same MainApplication.
            game.Run("pause", "wait 10", "resume", "wait 3");
            Assert.Same(app, game.App);
            // Focus comes back long after that short pause, with no pause between: the game goes on.
            game.Run("wait " + (Constants.PauseDelay + 1), "resume", "wait 0.1");
            Assert.Same(app, game.App);

            // A pause longer than PauseDelay makes the resume load scene 0: an AppStarter appears,
            // and 3 seconds later a new MainApplication runs the saved game.
            game.Run("pause", "wait " + (Constants.PauseDelay + 1), "resume", "wait 0.1");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<AppStarter>());
            game.Run("wait 3");
            Assert.NotSame(app, game.App);
            Assert.Equal("Tester", game.Stat.Nickname);
        }
    }

    [Fact]
    public void BackClosesTheTopWindowOrOpensExitWinWhoseConfirmQuitsAndSaves()
    {
        using (var game = new GameSession())
        {
            game.StartNewGame();
            // Back closes the settings window without opening ExitWin.
            game.Run("tap UI Root OpenSettingWindow", "back");
            Assert.False(game.IsOpen(WinNames.SettingWin));
            Assert.False(game.IsOpen(WinNames.ExitWin));

            // With no window open, back opens ExitWin, and back again closes it.
            game.Run("back");
            Assert.True(game.IsOpen(WinNames.ExitWin));
            game.Run("back");
            Assert.False(game.IsOpen(WinNames.ExitWin));
            game.Run("back", "tap UI Root/ExitWin OnClickCancel");
            Assert.False(game.IsOpen(WinNames.ExitWin));
            // Cancelling the exit window leaves no save file.
            Assert.False(File.Exists(SaveFile(game)));

            // Confirming ends the host and writes the save.
            game.Run("back", "tap UI Root/ExitWin OnClickConfirm");
            Assert.True(game.Host.Finished);
            Assert.True(File.Exists(SaveFile(game)));
        }
    }
}
