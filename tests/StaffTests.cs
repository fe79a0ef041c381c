/*
 * Drives the staff window of a new game to check VIP managers, their quick buy and advisors.
 * NewGameWithStaff sets money and diamonds and opens the window. Vip and Adv are row prefixes that
 * take an index, and Text and Row read a row's label or component by path. Speed reads floor 1's
 * ProfitSpeed boost from the building's debug boost table and gives 0 when the floor or the type
 * has no entry. Refusal tests tap the disabled button through the session, then call Upgrade
 * directly so the handler is checked as well.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The staff window from the bottom HUD, its VIP (manager) tab, quick buy and advisor tab.
public class StaffTests
{
    /// <summary>
    /// The row index is appended to the prefix, as in Vip + "1/Cost".
    /// </summary>
    const string Vip = "UI Root/StaffWin/VIPGrid/StaffManagerElement(Clone)#";
    const string Adv = "UI Root/StaffWin/AdvisorGrid/StaffAdvisorElement(Clone)#";

    static GameSession NewGameWithStaff(double money, double diamonds)
    {
        GameSession game = new GameSession();
        game.StartNewGame();
        game.Stat.SetMoney(MoneyType.Money, money);
        game.Stat.SetMoney(MoneyType.Diamond, diamonds);
        game.Run("tap UI Root/BotHUD OpenStaffWin");
        return game;
    }

    static string Text(string path)
    {
        return GameHost.Find(path).GetComponent<UILabel>().text;
    }

    static T Row<T>(string path) where T : Component
    {
        return GameHost.Find(path).GetComponent<T>();
    }

    static float Speed(GameSession game, int floor)
    {
        Dictionary<BoostAffectType, float> boosts;
        // When the floor has no boosts, TryGetValue leaves boosts null, which the check below
        // handles.
        game.Building.Boosts.GetBoostsForDebug().TryGetValue(floor, out boosts);
        float rate = 0f;
        if (boosts != null)
            boosts.TryGetValue(BoostAffectType.ProfitSpeed, out rate);
        return rate;
    }

    [Fact]
    public void VipRowHiresTakesMoneyAndAppliesItsBoost()
    {
        using (var game = NewGameWithStaff(1000, 0))
        {
            Assert.True(game.IsOpen(WinNames.StaffWin));
            // Rows go in cost order: floor 1's manager (30), floor 2's (120), ...
            Assert.EndsWith("LV.1", Text(Vip + "1/NameLevel"));
            // Row 1 is floor 2's manager at 120.
            Assert.Equal("120", Text(Vip + "1/Cost"));

            // Floor 2 is closed, so nothing but the purchase moves the money.
            game.Run("tap " + Vip + "1/LevelUpButton Upgrade");
            Assert.True(game.Building.NPCsManager.IsInVIP(2));
            Assert.Equal(1, game.Stat.GetNowLevel(BoostOwner.VIP, 2));
            // 1000 − 120 = 880.
            Assert.Equal(880, game.Stat.GetMoney(MoneyType.Money));

            // Grade 1 collects by itself; grade 2 (x1.50) raises the profit and its row moves on.
            game.Run("tap " + Vip + "0/LevelUpButton Upgrade");
            double before = game.Stat.GetMoney(MoneyType.Money);
            game.Run("wait 5");
            Assert.True(game.Stat.GetMoney(MoneyType.Money) > before);
            Assert.EndsWith("LV.2", Text(Vip + "0/NameLevel"));
            // Row 0 now offers floor 1's next grade at 100.
            Assert.Equal("100", Text(Vip + "0/Cost"));
            game.Run("tap " + Vip + "0/LevelUpButton Upgrade");
            Assert.Equal(2, game.Stat.GetNowLevel(BoostOwner.VIP, 1));
            // A profit of 30 is the base 20 times 1.50.
            Assert.Equal(30, game.Building.GetFloor(1).Gainer.Profit);

            // Once that boost is gone, the floor is back at its base profit.
            game.Building.Boosts.RemoveBoost(BoostOwner.VIP, 1, game.Building.TableData.GetData(TableDataID.BoostInfo, 2) as BoostInfo);
            game.Building.Boosts.RefreshBoost(game.Building.GetFloor(1));
            Assert.Equal(20, game.Building.GetFloor(1).Gainer.Profit);
        }
    }

    [Fact]
    public void VipRowIsRefusedWithoutTheMoneyAndCostsNothingWhenNoVipIsMade()
    {
        using (var game = NewGameWithStaff(29, 0))
        {
            Assert.Contains("is disabled", game.Run("tap " + Vip + "0/LevelUpButton Upgrade"));
            // 29 is one short of floor 1's price of 30, so a direct Upgrade must refuse too, and
            // the money stays at 29.
            Row<StaffManagerElementWin>(Vip + "0").Upgrade();
            Assert.False(game.Building.NPCsManager.IsInVIP(1));
            Assert.Equal(29, game.Stat.GetMoney(MoneyType.Money));

            // The money is there but the VIP's prefab is not: the price comes back.
            game.Stat.SetMoney(MoneyType.Money, 1000);
            // The prefab's resource name is PrefixVIP plus the ResName the table gives for floor
            // 1's VIP, and destroying the loaded asset makes the hire fail after the price check.
            Object.DestroyImmediate(Resources.Load(Constants.PrefixVIP + ((VipInfo)game.Building.TableData.FindVIPbyFloor(1)).ResName));
            Row<StaffManagerElementWin>(Vip + "0").Upgrade();
            Assert.False(game.Building.NPCsManager.IsInVIP(1));
            Assert.Equal(1000, game.Stat.GetMoney(MoneyType.Money));
        }
    }

    [Fact]
    public void QuickBuyBuysEveryAffordableGradeInCostOrder()
    {
        using (var game = NewGameWithStaff(1000, 0))
        {
            // 30 + 100 + 120 + 300 + 400 = 950; the next (480) is more than is left.
            string printed = game.Run("tap UI Root/StaffWin/QuickRoot/QuickButton QuickBuy");
            // Floor 1 reaches level 3, floor 2 level 2, and floor 3 stays at 0.
            Assert.Equal(3, game.Stat.GetNowLevel(BoostOwner.VIP, 1));
            Assert.Equal(2, game.Stat.GetNowLevel(BoostOwner.VIP, 2));
            Assert.Equal(0, game.Stat.GetNowLevel(BoostOwner.VIP, 3));
            // Floor 2's first grade (120) is printed before floor 1's third (300), which shows the
            // purchases go in cost order rather than floor order.
            Assert.True(printed.IndexOf("UpgradeF2_VIP BizGrade=1, UpgradeLevel=1")
                < printed.IndexOf("UpgradeF1_VIP BizGrade=1, UpgradeLevel=3"));
            Assert.True(game.Stat.GetMoney(MoneyType.Money) < 480);
            // With less than 480 left, the quick buy button is disabled.
            Assert.False(Row<UIButton>("UI Root/StaffWin/QuickRoot/QuickButton").isEnabled);
        }
    }

    [Fact]
    public void AdvisorUpgradeTakesDiamondsAndReplacesTheBoost()
    {
        using (var game = NewGameWithStaff(0, 33))
        {
            // The advisor tab hides the quick buy root.
            game.Run("tap UI Root/StaffWin/AdvisorToggle ShowAdvisorUpgrade");
            Assert.False(GameHost.Find("UI Root/StaffWin/QuickRoot").activeInHierarchy);
            Assert.Equal("1", Text(Adv + "0/Cost"));

            game.Run("tap " + Adv + "0/LevelUpButton Upgrade");
            // The first level costs 1 diamond: 33 becomes 32.
            Assert.Equal(32, game.Stat.GetMoney(MoneyType.Diamond));
            Assert.Equal(1, game.Stat.GetBoost(BoostOwner.Advisor, 1).Level);
            // Advisor level 1 sets floor 1's ProfitSpeed boost to 200.
            Assert.Equal(200f, Speed(game, 1));

            game.Run("tap " + Adv + "0/LevelUpButton Upgrade");
            // The second level costs 2 (32 to 30) and raises the boost to 300, and row 0 then
            // shows the next cost, 3.
            Assert.Equal(30, game.Stat.GetMoney(MoneyType.Diamond));
            Assert.Equal(2, game.Stat.GetBoost(BoostOwner.Advisor, 1).Level);
            Assert.Equal(300f, Speed(game, 1));
            Assert.Equal("3", Text(Adv + "0/Cost"));
        }
    }

    [Fact]
    public void AdvisorIsRefusedWithoutDiamondsAndAtMaxLevel()
    {
        using (var game = NewGameWithStaff(0, 0))
        {
            game.Run("tap UI Root/StaffWin/AdvisorToggle ShowAdvisorUpgrade");
            Assert.Contains("is disabled", game.Run("tap " + Adv + "0/LevelUpButton Upgrade"));
            Row<StaffAdvisorElementWin>(Adv + "0").Upgrade();
            // After the refusals, no advisor boost exists on floor 1.
            Assert.Null(game.Stat.GetBoost(BoostOwner.Advisor, 1));

            game.Stat.SetMoney(MoneyType.Diamond, 20);
            // Starting from 20 diamonds, 5 are left at the end, so all the levels up to
            // AdvisorMaxLevel cost 15 together.
            for (int i = 0; i < Constants.AdvisorMaxLevel; i++)
                game.Run("tap " + Adv + "0/LevelUpButton Upgrade");
            Assert.Equal(Constants.AdvisorMaxLevel, game.Stat.GetBoost(BoostOwner.Advisor, 1).Level);
            Assert.Equal(Constants.MaxLevelNotice, Text(Adv + "0/Cost"));
            // At max level the cost label shows MaxLevelNotice and the button is disabled.
            Assert.Contains("is disabled", game.Run("tap " + Adv + "0/LevelUpButton Upgrade"));
            Assert.Equal(5, game.Stat.GetMoney(MoneyType.Diamond));
            Assert.Equal(600f, Speed(game, 1));
        }
    }
}
