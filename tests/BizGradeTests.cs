/*
 * Drives a new game through host command strings up to business grade 2 and checks the upgrade
 * window, the reset an upgrade performs and the review prompt that follows it. Each test opens its
 * own GameSession. PlayToGrade2 and Upgrade are the shared command sequences. Results are read
 * back through Stat, Building and the text that the "show" command prints.
 */
using Xunit;

public class BizGradeTests
{
    /// <summary>
    /// Prefix for floor 1's UI: "#0" picks the first FloorUIType1 clone, and callers append a child
    /// path and then the method to invoke.
    /// </summary>
    const string Floor1 = "tap UI Root/DummyBuildingWin/FloorUIType1(Clone)#0/OpenUIRoot/";

    // Collects floor 1 twice, hires its manager (30) and lets it earn: total revenue passes 500.
    static void PlayToGrade2(GameSession game)
    {
        game.StartNewGame();
        game.Run("wait 3", Floor1 + "GainProfitBtn GainProfit", "wait 3", Floor1 + "GainProfitBtn GainProfit");
        game.Run("tap UI Root/BotHUD OpenStaffWin", "tap UI Root/StaffWin/VIPGrid/StaffManagerElement(Clone)#0 Upgrade", "back", "wait 60");
    }

    /// <summary>
    /// The 2-second wait lets the contract window that the upgrade shows first close again (as the
    /// second test checks), so callers see the state after the reset.
    /// </summary>
    static string Upgrade(GameSession game)
    {
        return game.Run("tap UI Root/UpgradeWin OnClickUpgradeButton", "wait 2");
    }

    [Fact]
    public void ReachingGrade2RevenueOpensUpgradeWinWithBothGradesAndBoosts()
    {
        using (var game = new GameSession())
        {
            game.StartNewGame();
            // Each round waits 3 seconds and collects floor 1. The test only requires total
            // revenue to be at least 500 afterwards, the grade 2 threshold that Upgrade2BizLabel
            // prints.
            for (int i = 0; i < 26; i++)
                game.Run("wait 3", Floor1 + "GainProfitBtn GainProfit");

            Assert.True(game.Stat.GetMoney(MoneyType.TotalRevenue) >= 500);
            string shown = game.Run("show");
            Assert.Contains("window UpgradeWin", shown);
            Assert.Contains("CurrentBizGradeLabel: 1", shown);
            // Carriage returns are stripped so the trailing "\n" matches whatever line ending the
            // printout uses, and the "\n" keeps "x1" from matching the start of a longer value.
            Assert.Contains("CurrentBoostSpeedLabel: 수익 속도 x1\n", shown.Replace("\r", ""));
            Assert.Contains("NextBizGradeLabel: 2", shown);
            Assert.Contains("NextBoostSpeedLabel: 수익 속도 x1.5", shown);
            Assert.Contains("Upgrade2BizLabel: 500", shown);
            Assert.Equal(1, game.Stat.BizGrade);
        }
    }

    [Fact]
    public void UpgradePlaysContractThenResetsTowerAppliesGradeBoostAndRestoresPurchases()
    {
        using (var game = new GameSession())
        {
            PlayToGrade2(game);
            // Floor 2 is opened and floor 1 raised to level 2, so the reset after the upgrade has
            // changes to undo.
            game.Run("tap UI Root/DummyBuildingWin/FloorUIType1(Clone)#1/OpenFloorBtn OpenFloor", Floor1 + "Upgrade UpgradeFloor");
            // Diamonds come only from the store or adverts: given here to buy the floor 1 advisor.
            game.Stat.AddMoney(MoneyType.Diamond, 1);
            // The advisor and the boost bought from shop row 405 are the purchases that the
            // assertions after the reset expect to survive it.
            Assert.True(game.App.main.AddAdvisor(1, 1, false));
            Assert.True(game.Building.AddBuyBoost(game.App.main.DataMgr.GetData(TableDataID.ShopInfo, 405) as ShopInfo));
            Assert.Equal(2, game.Building.GetFloor(1).Level);
            Assert.Equal(FloorState.Open, game.Building.GetFloor(2).State);

            // Directly after the tap the grade is already 2 and the contract window has replaced
            // the upgrade window, but the tower is only reset once the 2 seconds have passed.
            game.Run("tap UI Root/UpgradeWin OnClickUpgradeButton");
            Assert.Equal(2, game.Stat.BizGrade);
            Assert.True(game.IsOpen(WinNames.UpgradeContractWin));
            Assert.False(game.IsOpen(WinNames.UpgradeBizWin));
            game.Run("wait 2");

            Assert.False(game.IsOpen(WinNames.UpgradeContractWin));
            // The reset leaves floor 1 at level 1, floor 2 closed, no money and no vip_1 object in
            // the printout.
            Assert.Equal(1, game.Building.GetFloor(1).Level);
            Assert.Equal(FloorState.Closed, game.Building.GetFloor(2).State);
            Assert.Equal(0, game.Stat.GetMoney(MoneyType.Money));
            Assert.DoesNotContain("world FloorRoot/vip_1", game.Run("show"));
            BoostDetail grade = game.Stat.GetBoost(BoostOwner.BizGrade, 2);
            // The grade boost targets every floor, not one floor.
            Assert.Equal(Constants.AllFloor, grade.TargetFloor);
            Assert.Equal(1, game.Stat.GetAdvisorLevel(1));
            Assert.True(game.Building.NPCsManager.IsInAdvisor(1));
            Assert.NotNull(game.Stat.GetBoost(BoostOwner.Advisor, 1));
            Assert.NotNull(game.Stat.GetBoost(BoostOwner.Charge, 405));
            // The trophy sprite follows the new grade.
            Assert.EndsWith("biz_2", game.Building.BizTrophy.sprite.name);
        }
    }

    [Fact]
    public void FromGrade2TheReviewPromptAppearsOnceAndConfirmOpensTheReviewUrl()
    {
        using (var game = new GameSession())
        {
            PlayToGrade2(game);
            Upgrade(game);
            // The first upgrade, from grade 1 to 2, opens the review prompt.
            Assert.True(game.IsOpen(WinNames.CommonMessageWin));
            Assert.Contains("ConfirmLabel1: 리뷰 쓰기", game.Run("show"));

            // Confirming prints the OpenURL call, closes the prompt and records WriteReview.
            string printed = game.Run("tap UI Root/CommonMessageWin OnClickConfirm");
            Assert.Contains("OpenURL https://example.com/review", printed);
            Assert.False(game.IsOpen(WinNames.CommonMessageWin));
            Assert.True(game.Stat.WriteReview);
        }
    }

    [Fact]
    public void CancellingTheReviewPromptAlsoKeepsItFromComingBackAtTheNextGrade()
    {
        using (var game = new GameSession())
        {
            PlayToGrade2(game);
            Upgrade(game);
            // Cancelling opens no URL.
            Assert.DoesNotContain("OpenURL", game.Run("tap UI Root/CommonMessageWin OnClickCancel"));
            Assert.False(game.IsOpen(WinNames.CommonMessageWin));

            // Revenue as a floor's gain books it; grade 3 is at 5000.
            game.Stat.AddMoney(MoneyType.Money, 5000);
            Assert.Contains("NextBizGradeLabel: 3", game.Run("show"));
            // Having cancelled once, the player sees no prompt at grade 3 either.
            Upgrade(game);
            Assert.Equal(3, game.Stat.BizGrade);
            Assert.False(game.IsOpen(WinNames.CommonMessageWin));
        }
    }
}
