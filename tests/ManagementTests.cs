/*
 * Tests the management window's info tab, renaming for diamonds, buying and equipping a skin, and
 * buying the pet, special fan and food truck, along with the cases where a purchase is refused.
 * The path constants name UI nodes; Pet, Fan and Truck already end in the method to call, so they
 * follow "tap " directly. Commands go through GameSession.Run, and results are read from label and
 * sprite components found through GameHost.Find and from Stat.
 */
using System;
using Xunit;

public class ManagementTests
{
    const string Info = "UI Root/ManagementWin/infoPanel";
    const string Nick = "UI Root/InputNicknameWin";
    /// <summary>
    /// The second skin element, which the skin test finds to be skin id 2.
    /// </summary>
    const string Skin = "UI Root/ManagementWin/skinPanel/Grid/IdolSkinElementWin_1";
    const string Pet = "UI Root/ManagementWin/petPanel/Grid/IdolPetElementWin_0/BuyButton OnClickCrystalButton";
    const string Fan = "UI Root/SupporterWin/SpecialFanPanel/Grid/SupportFanElementWin_0/BuyButton OnClickCrystalButton";
    const string Truck = "UI Root/SupporterWin/FoodTruckPanel/Grid/SupportTruckElementWin_0/BuyButton OnClickCrystalButton";

    static string Label(string path)
    {
        return GameHost.Find(path).GetComponent<UILabel>().text;
    }

    static double Diamonds(GameSession game)
    {
        return game.Stat.GetMoney(MoneyType.Diamond);
    }

    [Fact]
    public void InfoTabShowsTheStateAndAPaidRenameTakesTheConfiguredDiamonds()
    {
        using (var game = new GameSession())
        {
            game.StartNewGame();
            // Money added here also counts as total revenue, which drives the grade gauge and
            // totalRevenueLabel.
            game.Stat.AddMoney(MoneyType.Money, 300);
            game.Stat.AddMoney(MoneyType.POP, 1234);
            game.Run("tap UI Root/BotHUD OpenManagementWin");

            Assert.Equal("Tester", Label(Info + "/nickNameLabel"));
            Assert.Equal("skin_1_1", GameHost.Find(Info + "/snapShotSprite").GetComponent<UISprite>().spriteName);
            Assert.Equal("X 1", Label(Info + "/boostValueLable"));
            Assert.Equal(game.Stat.BizGrade.ToString(), Label(Info + "/bizGradeLable"));
            // 300 of the 500 needed for grade 2 is 0.6 of that step. The gauge's first half covers
            // it, so it shows 0.6 x 0.5 = 0.3.
            Assert.Equal(0.3f, GameHost.Find(Info + "/bizGaugeSprite").GetComponent<UISprite>().fillAmount, 3);
            Assert.Equal(CurrencyConverter.GetCurrencyIntoString(300), Label(Info + "/totalRevenueLabel"));
            Assert.Equal(CurrencyConverter.GetCurrencyIntoString(1234), Label(Info + "/weeklyPopLabel"));

            var config = game.Building.TableData.GetTable(TableDataID.AppConfigInfo) as AppConfigInfoTable;
            double cost = config.GetData("CostChangeNickname");
            // The debug button gives 33 diamonds in all, as the asserts on the balance show.
            game.Run("tap UI Root/DummyHUD dbgAddDiamond", "tap " + Info + " OnClickChangeNickName");
            Assert.Equal(cost.ToString(), Label(Nick + "/ChargeCostLabel"));
            game.Run("type " + Nick + "/MyInput Renamed", "tap " + Nick + " OnChargeSubmit");

            Assert.Equal("Renamed", game.Stat.Nickname);
            // The rename took the configured cost from the 33 diamonds.
            Assert.Equal(33 - cost, Diamonds(game));
            Assert.False(game.IsOpen(WinNames.NicknameWin));
            Assert.Equal("Renamed", Label(Info + "/nickNameLabel"));
            Assert.Contains("idolNamePanel/Name: Renamed", game.Run("show"));

            // Halfway from grade 2 (500) to grade 3 (5,000): the second half of the gauge is half full.
            game.Stat.AddMoney(MoneyType.Money, 2450);
            // Toggling the info tab refreshes its labels with the new total.
            game.Run("tap UI Root/ManagementWin/InfoToggle OnInfoToggleChanged");
            // The total is now 300 + 2450 = 2750: (2750 - 500) / (5000 - 500) = 0.5 of the second
            // half, so 0.5 + 0.25 = 0.75.
            Assert.Equal(0.75f, GameHost.Find(Info + "/bizGaugeSprite").GetComponent<UISprite>().fillAmount, 3);
        }
    }

    [Fact]
    public void RenameIsRefusedWithoutDiamondsOrForATooShortName()
    {
        using (var game = new GameSession())
        {
            game.StartNewGame();
            game.Run("tap UI Root/BotHUD OpenManagementWin", "tap " + Info + " OnClickChangeNickName");
            // With no diamonds the paid rename is refused, and the window stays open.
            game.Run("type " + Nick + "/MyInput Renamed", "tap " + Nick + " OnChargeSubmit");
            Assert.Equal("Tester", game.Stat.Nickname);
            Assert.True(game.IsOpen(WinNames.NicknameWin));

            // With 33 diamonds a one-letter name is still refused, and no diamonds are taken.
            game.Run("tap UI Root/DummyHUD dbgAddDiamond", "type " + Nick + "/MyInput R", "tap " + Nick + " OnChargeSubmit");
            Assert.Equal("Tester", game.Stat.Nickname);
            Assert.Equal(33, Diamonds(game));
            Assert.Equal("Tester", Label(Info + "/nickNameLabel"));
        }
    }

    [Fact]
    public void ALockedSkinIsBoughtWithDiamondsAndEquippingItChangesTheIdol()
    {
        using (var game = new GameSession())
        {
            game.StartNewGame();
            game.Run("tap UI Root/DummyHUD dbgAddDiamond", "tap UI Root/BotHUD OpenManagementWin",
                "tap UI Root/ManagementWin/SkinToggle OnSkinToggleChanged", "tap " + Skin + "/CristalButton OnClickCrystalButton");
            Assert.True(game.IsOpen(WinNames.CommonBuyWin));
            game.Run("tap UI Root/CommonBuyWin OnClickConfirm");

            Assert.Contains(2, game.Stat.GetHaveSkinsID());
            // 33 - 28 = 5 diamonds for this skin. Once bought, its Lock overlay is hidden.
            Assert.Equal(28, Diamonds(game));
            Assert.False(GameHost.Find(Skin + "/Lock").activeSelf);

            game.Run("tap " + Skin + "/SelectButton OnClickSelectButton");
            Assert.Equal(2, game.Stat.NowIdolSkinID);
            Assert.True(GameHost.Find(Skin + "/Selected").activeSelf);
            // Equipping skin 2 swaps the idol object for idol_1_2.
            Assert.Contains("world MainApplication/GameMainNode/Building/IdolRoom/idol_1_2 (IdolCharacters)", game.Run("show"));

            // A skin whose prefab is missing is not equipped, and nothing throws.
            UnityEngine.Object.DestroyImmediate(UnityEngine.Resources.Load(Constants.PrefixIdol + ((IdolShapeInfo)game.Building.TableData.GetData(TableDataID.IdolShapeInfo, 1)).ResName));
            Assert.DoesNotContain("Exception", game.Run("tap UI Root/ManagementWin/skinPanel/Grid/IdolSkinElementWin_0/SelectButton OnClickSelectButton"));
            Assert.Equal(2, game.Stat.NowIdolSkinID);
        }
    }

    [Fact]
    public void BuyingAPetFanAndTruckTakesThePriceAndTheyAppear()
    {
        using (var game = new GameSession())
        {
            game.StartNewGame();
            game.Run("tap UI Root/DummyHUD dbgAddDiamond", "tap UI Root/BotHUD OpenManagementWin", "tap UI Root/ManagementWin/PetToggle OnPetToggleChanged");
            game.Run("tap " + Pet, "tap UI Root/CommonBuyWin OnClickConfirm");
            game.Run("tap UI Root/BotHUD OpenSupporterWin", "tap " + Fan, "tap UI Root/CommonBuyWin OnClickConfirm");
            game.Run("tap UI Root/SupporterWin/FoodTruckToggle OnFoodTruckToggleChanged", "tap " + Truck, "tap UI Root/CommonBuyWin OnClickConfirm");

            Assert.Equal(new[] { 3, 5, 7 }, game.Stat.GetBuyRewardNPCID().ToArray());
            // Three purchases at 3 diamonds each.
            Assert.Equal(33 - 3 * 3, Diamonds(game));

            // 31 seconds give the bought visitors time to appear as EventNPC clones.
            string shown = game.Run("wait 31", "show");
            Assert.Contains("/pet_1(Clone) (EventNPC)", shown);
            Assert.Contains("/fan_1(Clone) (EventNPC)", shown);
            Assert.Contains("/truck_1(Clone) (EventNPC)", shown);
        }
    }

    [Fact]
    public void CancelAnOwnedOneOrTooFewDiamondsBuyNothing()
    {
        using (var game = new GameSession())
        {
            game.StartNewGame();
            game.Run("tap UI Root/BotHUD OpenManagementWin", "tap UI Root/ManagementWin/SkinToggle OnSkinToggleChanged");
            // With no diamonds the crystal buttons are disabled, and tapping one only prints that
            // it is.
            Assert.Contains("is disabled", game.Run("tap " + Skin + "/CristalButton OnClickCrystalButton"));
            game.Run("tap UI Root/BotHUD OpenSupporterWin");
            Assert.Contains("is disabled", game.Run("tap " + Fan));
            Assert.False(game.IsOpen(WinNames.CommonBuyWin));

            // The special fan tab is selected again after the food truck tab so that the Fan path
            // is the visible panel.
            game.Run("tap UI Root/DummyHUD dbgAddDiamond", "tap UI Root/SupporterWin/FoodTruckToggle OnFoodTruckToggleChanged",
                "tap UI Root/SupporterWin/SpecialFanToggle OnSpecialFanToggleChanged");
            // Cancelling the buy window spends nothing and records nothing.
            game.Run("tap " + Fan, "tap UI Root/CommonBuyWin OnClickCancel");
            Assert.Empty(game.Stat.GetBuyRewardNPCID());
            Assert.Equal(33, Diamonds(game));

            // After one purchase a second tap on the same fan opens no buy window: 33 - 3 = 30 and
            // one id.
            game.Run("tap " + Fan, "tap UI Root/CommonBuyWin OnClickConfirm", "tap " + Fan);
            Assert.False(game.IsOpen(WinNames.CommonBuyWin));
            Assert.Equal(30, Diamonds(game));
            Assert.Single(game.Stat.GetBuyRewardNPCID());
        }
    }
}
