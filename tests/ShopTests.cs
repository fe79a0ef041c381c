/*
 * Checks the shop's tabs and purchases through a GameSession: the boost, time, crystal and package
 * tabs; in-app purchases, which grant only while GOS_AppHelper.TestPays is set; time jumps and
 * boosts paid in diamonds; the starter pack countdown on the HUD; and the time boost video. The
 * constants are tap commands, each a scene path plus the handler the tap calls. Buy is the shared
 * purchase check: it snapshots diamonds and money, runs the commands, waits for the store's
 * answer, then expects the given diamonds added plus the building's DPS times 86400 seconds for
 * each jumped day.
 */
using System;
using Xunit;

public class ShopTests
{
    const string Shop = "UI Root/ShopWin/";
    /// <summary>
    /// Left item of row 0 on the time tab, which these tests treat as the one-day jump.
    /// </summary>
    const string BuyTimeJump1Day = "tap " + Shop + "TimeShop/Grid/ShopTimeElementWin_0/LeftItem/BuyButton OnClickLeftItem";
    const string BuyProfitBoost = "tap " + Shop + "BoostShop/Grid/ShopBoostElementWin_1/RightItem/BuyButton OnClickRightItem";

    const string CrystalShop = "tap UI Root/DummyHUD BuyDiamond";
    /// <summary>
    /// Left item of crystal row 0, which grants 10 diamonds once paid.
    /// </summary>
    const string BuyCrystal10 = "tap " + Shop + "CrystalShop/Grid/ShopCrystalElementWin_0/LeftItem/BuyButton OnClickLeftItem";
    const string BuyStarterBanner = "tap " + Shop + "PackageShop OnBuyStarterPack";
    const string BuyPremiumBanner = "tap " + Shop + "PackageShop OnBuyPremiumPack";
    const string StarterPackWin = "tap UI Root/DummyHUD/StarterPack OpenStarterPackWindow";
    const string BuyStarterPackWin = "tap UI Root/PopupStarterPackWin OnBuyStarterPack";

    static double Diamonds(GameSession s) { return s.Stat.GetMoney(MoneyType.Diamond); }
    static double Money(GameSession s) { return s.Stat.GetMoney(MoneyType.Money); }

    // Buys through the commands, waits for the store's answer and checks the diamonds and the time jump's money granted.
    static void Buy(GameSession s, double diamonds, int days, params string[] commands)
    {
        // Expected money is the current money plus one day of DPS for each day. For example, a DPS
        // of 10 with days 3 adds 10 × 86400 × 3 = 2,592,000.
        double before = Diamonds(s), money = Money(s) + s.Building.GetDPS() * 86400 * days;
        s.Run(commands);
        s.Run("wait 0.1");
        Assert.Equal(before + diamonds, Diamonds(s));
        // Compared at precision 0, so only the rounded totals have to match.
        Assert.Equal(money, Money(s), 0);
    }

    [Fact]
    public void TabsListTheirRowsAndHudButtonsOpenCrystalAndBoostTabs()
    {
        using (var s = new GameSession())
        {
            s.StartNewGame();
            s.Run("tap UI Root/BotHUD OpenBuyBoostWin");
            ShopWin shop = s.Window<ShopWin>(WinNames.ShopWin);
            Assert.True(s.IsOpen(WinNames.ShopWin));
            // Toggles[2] belongs to the boost tab, and Toggles[0] (checked below) to the crystal
            // tab.
            Assert.True(shop.BoostShop.gameObject.activeSelf && shop.Toggles[2].value);
            Assert.Contains("ShopBoostElementWin_2/LeftItem/AmountLabel: 시작 레벨", s.Run("show"));

            s.Run("tap " + Shop + "TimeToggle OnTimeToggleChanged");
            Assert.False(shop.BoostShop.gameObject.activeSelf);
            string shown = s.Run("show");
            Assert.Contains("ShopTimeElementWin_0/RightItem/AmountLabel: 3일 시간 점프", shown);
            Assert.Contains("즉시 864,000 획득", shown);

            // back closes the shop before CrystalShop reopens it on the crystal tab, which leaves
            // the time tab inactive.
            s.Run("back", CrystalShop);
            Assert.True(shop.CrystalShop.gameObject.activeSelf && shop.Toggles[0].value);
            Assert.False(shop.TimeShop.gameObject.activeSelf);
            shown = s.Run("show");
            Assert.Contains("ShopCrystalElementWin_1/LeftItem/AmountLabel: x100", shown);
            // Crystal row 1 has a left item but no right one.
            Assert.DoesNotContain("ShopCrystalElementWin_1/RightItem", shown);
        }
    }

    [Fact]
    public void InAppPurchasesGrantNothingUnpaidAndTheirItemsOnceWhenPaid()
    {
        using (var s = new GameSession())
        {
            s.StartNewGame();
            // With TestPays off, every purchase path is tapped: crystals, both banners and the
            // starter pack window. Buy with 0 and 0 then asserts that neither diamonds nor money
            // moved.
            Buy(s, 0, 0, CrystalShop, BuyCrystal10, "wait 0.1", BuyStarterBanner, "wait 0.1", BuyPremiumBanner, "wait 0.1", "back", StarterPackWin, BuyStarterPackWin);
            Assert.Empty(s.Stat.GetBuyBoostShopInfoID());
            Assert.DoesNotContain("IAP_FinishPurchase", s.Output);

            // TestPays is static, so the finally block resets it even if an assert fails, and
            // later purchases stay unpaid.
            GOS_AppHelper.TestPays = true;
            try
            {
                Buy(s, 10, 0, CrystalShop, BuyCrystal10);
                // The starter banner grants 30 diamonds and one day of money, and the premium
                // banner grants 100 and three days.
                Buy(s, 30, 1, BuyStarterBanner);
                Buy(s, 100, 3, BuyPremiumBanner);
                Buy(s, 30, 1, StarterPackWin, BuyStarterPackWin);
            }
            finally
            {
                GOS_AppHelper.TestPays = false;
            }
            // After the four paid purchases, the recorded boost shop IDs are exactly 405.
            Assert.Equal(new[] { 405 }, s.Stat.GetBuyBoostShopInfoID());
            // Splitting on the marker gives one more part than there are occurrences, so 5 parts
            // means 4 finished purchases.
            Assert.Equal(4, s.Output.Split("[GOS] IAP_FinishPurchase").Length - 1);
            // A paid purchase from the starter pack window also closes it.
            Assert.False(s.IsOpen(WinNames.StarterPackWin));
        }
    }

    [Fact]
    public void TimeJumpCostsDiamondsAndGrantsDpsTimesItsTimeButIsRefusedWithoutThem()
    {
        using (var s = new GameSession())
        {
            s.StartNewGame();
            s.Stat.AddMoney(MoneyType.Diamond, 4);
            s.Run(CrystalShop, "tap " + Shop + "TimeToggle OnTimeToggleChanged");
            // Four diamonds are one short: the next step adds one and ends at zero, so the jump
            // costs 5. The button is disabled, so no confirm window opens.
            Assert.Contains("is disabled", s.Run(BuyTimeJump1Day));
            Assert.False(s.IsOpen(WinNames.CommonBuyWin));

            s.Stat.AddMoney(MoneyType.Diamond, 1);
            double expected = Money(s) + s.Building.GetDPS() * 86400;
            // The purchase has to go through the CommonBuyWin confirm before any diamonds are
            // taken.
            s.Run("tap " + Shop + "TimeToggle OnTimeToggleChanged", BuyTimeJump1Day, "tap UI Root/CommonBuyWin OnClickConfirm");
            Assert.Equal(0, Diamonds(s));
            Assert.Equal(expected, Money(s), 0);
        }
    }

    [Fact]
    public void BoostCostsItsPriceIsRecordedAndRaisesProfitButIsRefusedWithoutIt()
    {
        using (var s = new GameSession())
        {
            s.StartNewGame();
            s.Stat.AddMoney(MoneyType.Diamond, 9);
            s.Run("tap UI Root/BotHUD OpenBuyBoostWin");
            // Nine diamonds are one short of the boost, which leaves 0 after one more diamond is
            // added, so its price is 10.
            Assert.Contains("is disabled", s.Run(BuyProfitBoost));
            Assert.Empty(s.Stat.GetBuyBoostShopInfoID());

            double dps = s.Building.GetDPS();
            s.Stat.AddMoney(MoneyType.Diamond, 1);
            s.Run("tap " + Shop + "BoostToggle OnBoostToggleChanged", BuyProfitBoost, "tap UI Root/CommonBuyWin OnClickConfirm");
            Assert.Equal(0, Diamonds(s));
            // The purchase records boost shop ID 304.
            Assert.Equal(new[] { 304 }, s.Stat.GetBuyBoostShopInfoID());
            // A profit boost of x2 doubles the building's DPS, compared to six decimal places.
            Assert.Equal(dps * 2, s.Building.GetDPS(), 6);
            Assert.Contains("BoostShop/MultiplierTitleLabel: 총 부스트 x2", s.Run("show"));
        }
    }

    [Fact]
    public void HudCountsDownTheStarterPackPeriodInWholeHours()
    {
        using (var s = new GameSession())
        {
            s.StartNewGame();
            DummyHUD hud = s.Window<DummyHUD>(WinNames.TopHUD);
            Assert.True(hud.StarterPack.activeInHierarchy);
            // The starter pack's end is set three days ahead at the start of the game, to within a
            // minute.
            Assert.InRange(s.Stat.StarterPackEndTicks - DateTime.Now.AddDays(3).Ticks, -TimeSpan.TicksPerMinute, 0);
            // Just under 72 hours left reads 71:59: on the HUD.
            Assert.StartsWith("71:59:", hud.StarterPackRemainTimeLabel.text);

            // less than half an hour past a whole hour is still that hour
            s.Stat.StarterPackEndTicks = DateTime.Now.AddHours(10).AddMinutes(20).AddSeconds(30).Ticks;
            // The wait lets the HUD label update from the new end time.
            s.Run("wait 1");
            Assert.StartsWith("10:20:", hud.StarterPackRemainTimeLabel.text);
        }
    }

    [Fact]
    public void TimeBoostVideoAddsFourHoursThatTheWindowCountsDown()
    {
        using (var s = new GameSession())
        {
            s.StartNewGame();
            s.Run("tap UI Root OpenTimeBoostWindow", "tap UI Root/PopupTimeBoostWin/ShowADButton OnClickAds");
            // Four hours is 14400 seconds, and the range leaves room for the seconds that pass
            // during the taps.
            Assert.InRange(s.Stat.TimeBoostAmountMulti, 14390f, 14400f);

            s.Run("back", "tap UI Root OpenTimeBoostWindow", "wait 1");
            TimeBoostWin win = s.Window<TimeBoostWin>(WinNames.TimeBoostWin);
            Assert.True(win.ActiveTextSprite.gameObject.activeSelf);
            // The reopened window shows the active sprite and counts down from four hours.
            Assert.Contains("03:59:5", win.RemainTimeLabel.text);

            // A collect pays twice the floor's profit while the boost lasts, the plain profit once it has run out.
            s.Run("back");
            // The first pass runs with the boost active. Setting TimeBoostAmountMulti to 0.5 then
            // lets it run out during the next pass's three-second wait.
            foreach (double rate in new[] { Constants.TimeBoostRate, 1 })
            {
                double money = Money(s), profit = s.Building.GetFloor(1).Gainer.Profit;
                s.Run("wait 3", "tap UI Root/DummyBuildingWin/FloorUIType1(Clone)#0/OpenUIRoot/GainProfitBtn GainProfit");
                // Exact equality: one collect adds the floor's profit times the rate and nothing
                // else.
                Assert.Equal(money + profit * rate, Money(s));
                s.Stat.TimeBoostAmountMulti = 0.5f;
            }
        }
    }
}
