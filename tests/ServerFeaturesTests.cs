/*
 * Drives a GameSession through scripted taps and waits to check features fed by the game server's
 * data: the weekly ranking and its reward, the more-games list, the event web view, the custom ad
 * on the building, Twitter sharing and the go-home camera move. Most tests start a fresh game on
 * the default server data. StartWithConfig instead copies each top-level file of
 * GOS_AppHelper.ServerDataPath into the session's own data folder, rewrites one line of one file
 * and points ServerDataPath at that copy before StartNewGame, so the game reads the altered data.
 * Assertions read window labels, scene objects found by path, EngineHost.OpenedURLs and the
 * session's Stat.
 */
using System;
using System.IO;
using TwitterKit.Unity;
using UnityEngine;
using Xunit;

public class ServerFeaturesTests
{
    /// <summary>
    /// Scene path of the ranking popup, used both as a tap target and as the prefix for its grid
    /// rows.
    /// </summary>
    const string RankingWin = "UI Root/PopupRankingWin";

    // Management info tab, then its weekly ranking button.
    static void OpenRanking(GameSession s)
    {
        // Each string is one session command: a tap names a scene path and the handler to call on
        // it. The closing wait comes before the caller inspects the ranking window.
        s.Run("tap UI Root/BotHUD OpenManagementWin", "tap UI Root/ManagementWin/InfoToggle OnInfoToggleChanged",
            "tap UI Root/ManagementWin/infoPanel OnClickWeeklyRanking", "wait 1");
    }

    // A new game whose server answers from a copy of the default server data with one line of a file changed.
    static GameSession StartWithConfig(string line, string changed, string fileName = "config.json")
    {
        GameSession s = new GameSession();
        string folder = Path.Combine(s.DataFolder, "server");
        // The copy goes under the session's own DataFolder, so the shared default files are read
        // but never written.
        Directory.CreateDirectory(folder);
        foreach (string file in Directory.GetFiles(GOS_AppHelper.ServerDataPath))
            File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
        string config = Path.Combine(folder, fileName);
        // Replace swaps every occurrence, not just the first, and if the line is absent the file
        // is rewritten unchanged. For example, "moregame": 1 becomes "moregame": 0.
        File.WriteAllText(config, File.ReadAllText(config).Replace(line, changed));

        GOS_AppHelper.ServerDataPath = folder;   // the config is asked for after the consent
        s.StartNewGame();
        return s;
    }

    [Fact]
    public void WeeklyRankingListsSentPointsWithOwnRowAndLogInTakesPopFromIt()
    {
        using (GameSession s = new GameSession())
        {
            s.StartNewGame();
            // The rival is sent 99999 points. With the player's POP set to 12345, the player's own
            // row should be second.
            GOS_AppHelper.Instance.Rank_SendRankingPoint(99999, "Rival", null);
            s.Stat.POP = 12345;
            OpenRanking(s);

            WeeklyRankingWin win = s.Window<WeeklyRankingWin>(WinNames.WeeklyRankingWin);
            Assert.True(s.IsOpen(WinNames.WeeklyRankingWin));
            // The own row shows rank 2, and the POP is formatted with a thousands separator.
            Assert.Equal("2", win.MyRankingLabel.text);
            Assert.Equal("Tester", win.MyNickNameLabel.text);
            Assert.Equal("12,345", win.MyPopularPointLabel.text);
            // Grid rows are named by index, so _0 is the top rank and _1 the next.
            WeeklyRankingElementWin first = GameHost.Find(RankingWin + "/Grid/WeeklyRankingElementWin_0").GetComponent<WeeklyRankingElementWin>();
            WeeklyRankingElementWin second = GameHost.Find(RankingWin + "/Grid/WeeklyRankingElementWin_1").GetComponent<WeeklyRankingElementWin>();
            Assert.Equal("Rival", first.NickNameLabel.text);
            Assert.Equal("img_ranking_medal_gold", first.MedalSprite.spriteName);
            Assert.Equal("Tester", second.NickNameLabel.text);

            s.Run("pause");
            // This score for the player's own nickname is sent while the game is paused, so it can
            // reach Stat.POP only through the log-in when the game starts again.
            GOS_AppHelper.Instance.Rank_SendRankingPoint(20000, "Tester", null);
            s.Start();
            s.Run("wait 3");
            // The server's 20000 replaces the saved 12345; the seconds played since may add a little.
            Assert.InRange(s.Stat.POP, 20000, 20100);
        }
    }

    [Fact]
    public void RankingRewardShowsLastWeekRankAndTableAndRewardButtonRecordsWeekAndMails()
    {
        using (GameSession s = new GameSession())
        {
            s.StartNewGame();
            // Ticks count from year one, so dividing by a week's ticks gives a whole week number,
            // and minus one gives the week before the current one.
            int lastWeek = (int)(DateTime.UtcNow.Ticks / (TimeSpan.TicksPerDay * 7)) - 1;   // weeks of the server
            // Writes a ranking file keyed by that week with two scores, so Tester ranks second
            // with 100.
            File.WriteAllText(Path.Combine(s.DataFolder, "GOS_Ranking.json"),
                "{\"" + lastWeek + "\": {\"Rival\": 900, \"Tester\": 100}}");
            OpenRanking(s);
            // Opening the reward window also closes the weekly ranking window, as the next asserts
            // check.
            s.Run("tap " + RankingWin + " OpenRankingRewardWindow", "wait 1");

            RankingRewardWin win = s.Window<RankingRewardWin>(WinNames.RankingRewardWin);
            Assert.True(s.IsOpen(WinNames.RankingRewardWin));
            Assert.False(s.IsOpen(WinNames.WeeklyRankingWin));
            Assert.Equal("2", win.MyRankingLabel.text);
            // ChamsimLabels hold the reward table, and only entries 0 and 2 are checked.
            Assert.Equal("100", win.ChamsimLabels[0].text);
            Assert.Equal("20", win.ChamsimLabels[2].text);

            // The reward button records the week in LastWeekNum and opens a mailto link whose
            // URL-encoded text contains Request Reward.
            s.Run("tap UI Root/PopupRankingRewardWin/RewardButton OnClickRewardButton");
            Assert.Equal(lastWeek, s.Stat.LastWeekNum);
            Assert.Contains(EngineHost.OpenedURLs, url => url.StartsWith("mailto:") && url.Contains("Request%20Reward"));

            // The recorded week is saved and comes back with the game.
            s.Run("pause");
            // After pause and start, the week is read back from the save rather than kept in
            // memory.
            s.Start();
            s.Run("wait 2");
            Assert.Equal(lastWeek, s.Stat.LastWeekNum);
        }
    }

    [Fact]
    public void MoreGamesListsServerGamesAndDownloadOpensStoreLink()
    {
        using (GameSession s = new GameSession())
        {
            s.StartNewGame();
            s.Run("tap UI Root/BotHUD OpenMoreGameWin", "wait 1");

            Assert.True(s.IsOpen(WinNames.MoreGameWin));
            // Cell 1 is checked for the name of its thumbnail texture, and cell 2 only for being
            // there.
            MoregameElementWin cell = GameHost.Find("UI Root/MoregameWin/Grid/MoregameElementWin_1").GetComponent<MoregameElementWin>();
            Assert.Equal("moregame_1.png", cell.ThumbnailTexture.mainTexture.name);
            Assert.NotNull(GameHost.Find("UI Root/MoregameWin/Grid/MoregameElementWin_2"));

            s.Run("tap UI Root/MoregameWin/Grid/MoregameElementWin_1 OnClickDownloadButton");
            // The last opened URL is the one produced by the download tap.
            Assert.Equal("https://store.example/apps/details?id=com.example.pixelfarm", EngineHost.OpenedURLs[EngineHost.OpenedURLs.Count - 1]);
        }
    }

    [Fact]
    public void MoreGamesStayClosedWhenConfigDisallows()
    {
        // With moregame set to 0 in config.json, the same tap that opened the list above opens
        // nothing.
        using (GameSession s = StartWithConfig("\"moregame\": 1", "\"moregame\": 0"))
        {
            s.Run("tap UI Root/BotHUD OpenMoreGameWin", "wait 1");
            Assert.False(s.IsOpen(WinNames.MoreGameWin));
        }
    }

    [Fact]
    public void EventButtonOpensWebViewAtEventUrl()
    {
        using (GameSession s = new GameSession())
        {
            s.StartNewGame();
            s.Run("tap UI Root/DummyHUD/EventNode OnClickEventButton");

            Assert.True(s.IsOpen(WinNames.WebViewWin));
            WebViewWin win = s.Window<WebViewWin>(WinNames.WebViewWin);
            // The web view's URL carries the player's user id as a query parameter.
            Assert.Equal("https://event.example/event?uid=" + GOS_AppHelper.Instance.TORREREN_UserID, win.webViewObject.Url);
            Assert.True(win.webViewObject.Visible);
        }
    }

    [Fact]
    public void EventActiveTwoOpensFullScreenAndZeroHidesTheButton()
    {
        // An event_active value of 2 opens the full-screen web view instead of the windowed one.
        using (GameSession s = StartWithConfig("\"event_active\": 1", "\"event_active\": 2"))
        {
            s.Run("tap UI Root/DummyHUD/EventNode OnClickEventButton");
            Assert.True(s.IsOpen(WinNames.FullWebViewWin));
            Assert.False(s.IsOpen(WinNames.WebViewWin));
        }
        // A value of 0 leaves the event node inactive from the start, so no tap is needed to check
        // it.
        using (GameSession s = StartWithConfig("\"event_active\": 1", "\"event_active\": 0"))
        {
            Assert.False(GameHost.Find("UI Root/DummyHUD/EventNode").activeSelf);
        }
    }

    [Fact]
    public void CustomAdIsPlacedOnBuildingAdButtonAndTapOpensItsLink()
    {
        using (GameSession s = new GameSession())
        {
            s.StartNewGame();
            // The sprite on the first ad button has the 512 by 256 rect of the downloaded ad
            // image.
            Assert.Equal(new Rect(0, 0, 512, 256), s.Building.AdButtons[0].Renderer.sprite.rect);

            s.Run("tap MainApplication/GameMainNode/Building/AdButton");
            Assert.Equal("https://gos.example/customad/link_0", EngineHost.OpenedURLs[EngineHost.OpenedURLs.Count - 1]);
        }
        // An image that can't be downloaded places no ad: the button keeps its own link.
        using (GameSession s = StartWithConfig("ad_0.png", "missing.png", "customad.json"))
        {
            // customad.json now names an image that cannot be found.
            s.Run("tap MainApplication/GameMainNode/Building/AdButton");
            Assert.Equal("http://www.sponsorlink.example/", EngineHost.OpenedURLs[EngineHost.OpenedURLs.Count - 1]);
        }
    }

    [Fact]
    public void TwitterShareLogsInThenCapturesScreenAndComposes()
    {
        using (GameSession s = new GameSession())
        {
            s.StartNewGame();
            // No Twitter session exists yet, so sharing has to log in before it composes.
            Assert.Null(Twitter.Session);
            // Run returns what both commands printed, so the log-in and the compose must both
            // appear in this output.
            string first = s.Run("tap UI Root/DummyHUD ShareTwitter", "wait 0.1");
            Assert.Contains("[Twitter] LogIn", first);
            Assert.Contains("[Twitter] Compose", first);
            Assert.True(File.Exists(Path.Combine(s.DataFolder, "Screenshot.png")));
            // The last composed entry ends with the screenshot's file URL under
            // Application.persistentDataPath.
            Assert.EndsWith("[file://" + Application.persistentDataPath + "/Screenshot.png]", Twitter.Composed[Twitter.Composed.Count - 1]);
        }
    }

    [Fact]
    public void GoHomeMovesCameraToIdolRoom()
    {
        using (GameSession s = new GameSession())
        {
            s.StartNewGame();
            s.Run("tap UI Root/DummyHUD OnClickGoHome");
            // The go-home button is disabled right after the tap and enabled again once the
            // one-second wait is over.
            Assert.False(s.Window<DummyHUD>(WinNames.TopHUD).GoHomeButton.isEnabled);
            s.Run("wait 1");

            float idolRoomY = s.Building.IdolRoom.transform.localPosition.y;
            // The camera's y has to match the idol room's y to three decimal places.
            Assert.Equal(idolRoomY, s.App.MainCamera.transform.localPosition.y, 3);
            Assert.True(s.Window<DummyHUD>(WinNames.TopHUD).GoHomeButton.isEnabled);
        }
    }
}
