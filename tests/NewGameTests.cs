/*
 * Plays the opening steps one at a time (consent, idol group, nickname) and then checks that
 * floors earn money and that opening or upgrading one takes its price, but only when the player
 * can pay it.
 */
using Xunit;

public class NewGameTests
{
    [Fact]
    public void ChoosingAnIdolGroupTakesItsDefaultSkinAndAsksForAFreeNickname()
    {
        using (var game = new GameSession())
        {
            game.Run("tap UI Root/GDPRWin OnClickConfirm", "wait 2");
            // The second group element gives IdolID 2.
            game.Run("tap UI Root/IdolSelectWin/Grid/IdolSelectElementWin_1 Click", "tap UI Root/IdolSelectWin Select");

            var skins = game.Building.TableData.GetTable(TableDataID.IdolShapeInfo) as IdolShapeInfoTable;
            Assert.Equal(2, game.Stat.IdolID);
            // The starting skin is that group's default from the skin table.
            Assert.Equal(skins.getShapeDefaultID(2), game.Stat.NowIdolSkinID);
            Assert.False(game.IsOpen(WinNames.IdolSelectWin));
            var nickname = game.Window<InputNicknameWin>(WinNames.NicknameWin);
            Assert.True(nickname.gameObject.activeInHierarchy);
            // The first nickname is free: the free button shows and the paid one is hidden.
            Assert.True(nickname.FreeButton.gameObject.activeSelf);
            Assert.False(nickname.ChargeButton.gameObject.activeSelf);
        }
    }

    [Fact]
    public void ANicknameOfTwoToTenCharactersStartsTheGame()
    {
        using (var game = new GameSession())
        {
            game.Run("tap UI Root/GDPRWin OnClickConfirm", "wait 2");
            game.Run("tap UI Root/IdolSelectWin/Grid/IdolSelectElementWin_0 Click", "tap UI Root/IdolSelectWin Select");

            // Nothing typed: the field's label shows its hint, which is not a name.
            GameHost.Find("UI Root/InputNicknameWin/MyInput").GetComponent<UIInput>().label.text = "Idol name";
            // The label still holds its hint, so the submit is refused and the window stays open.
            game.Run("tap UI Root/InputNicknameWin OnFreeSubmit");
            Assert.True(game.IsOpen(WinNames.NicknameWin));

            // A single character is too short. The game has not started, so floor 1 is still
            // closed.
            game.Run("type UI Root/InputNicknameWin/MyInput T", "tap UI Root/InputNicknameWin OnFreeSubmit");
            Assert.True(game.IsOpen(WinNames.NicknameWin));
            Assert.Equal(FloorState.Closed, game.Building.GetFloor(1).State);

            // A six-letter name is accepted, and the one-second wait lets the game start.
            game.Run("type UI Root/InputNicknameWin/MyInput Tester", "tap UI Root/InputNicknameWin OnFreeSubmit", "wait 1");
            string shown = game.Run("show");

            Assert.False(game.IsOpen(WinNames.NicknameWin));
            Assert.Equal("Tester", game.Stat.Nickname);
            Assert.Equal(FloorState.Open, game.Building.GetFloor(1).State);
            Assert.Contains("idolNamePanel/Name: Tester", shown);
            Assert.Contains("world MainApplication/GameMainNode/Building/IdolRoom/", shown);
            Assert.Contains("window DummyHUD", shown);
            Assert.Contains("window BotHUD", shown);
            // Money, POP and diamonds all start at 0.
            Assert.Contains("TotalMoney: 0", shown);
            Assert.Contains("POP: 0", shown);
            Assert.Contains("Diamond: 0", shown);
        }
    }

    const string Floor1 = "UI Root/DummyBuildingWin/FloorUIType1(Clone)#0";
    const string Floor2 = "UI Root/DummyBuildingWin/FloorUIType1(Clone)#1";

    [Fact]
    public void FloorsEarnAndAreOpenedAndUpgradedForTheirPrice()
    {
        using (var game = new GameSession())
        {
            game.StartNewGame();
            Floor floor = game.Building.GetFloor(1);

            // After 3 seconds floor 1's profit is ready and its gain button appears.
            game.Run("wait 3");
            Assert.Equal(FloorState.ReadyToGain, floor.State);
            Assert.Contains(Floor1 + "/OpenUIRoot/GainProfitBtn", game.Run("show"));
            double profit = floor.Gainer.Profit;
            // Collecting pays Gainer.Profit into Money, adds POP and sets the floor back to Open.
            game.Run("tap " + Floor1 + "/OpenUIRoot/GainProfitBtn GainProfit");
            Assert.Equal(profit, game.Stat.GetMoney(MoneyType.Money));
            Assert.True(game.Stat.POP > 0);
            Assert.Equal(FloorState.Open, floor.State);

            // Floor 2 and the next level of floor 1 cost more than one collection.
            Floor floor2 = game.Building.GetFloor(2);
            // Too little money: the tap leaves floor 2 closed and the balance as it was.
            game.Run("tap " + Floor2 + "/OpenFloorBtn OpenFloor");
            Assert.Equal(FloorState.Closed, floor2.State);
            Assert.Equal(profit, game.Stat.GetMoney(MoneyType.Money));

            // With 1000 more, opening floor 2 takes exactly its OpenCost.
            game.Stat.AddMoney(MoneyType.Money, 1000);
            double money = game.Stat.GetMoney(MoneyType.Money);
            game.Run("tap " + Floor2 + "/OpenFloorBtn OpenFloor");
            Assert.Equal(FloorState.Open, floor2.State);
            Assert.Equal(money - floor2.OpenCost, game.Stat.GetMoney(MoneyType.Money));

            // The price of floor 1's level 2 comes from the floor grade table (floor 1, level 2).
            var nextLevel = game.Building.TableData.GetFloorGradeData(1, 2) as FloorGradeInfo;
            money = game.Stat.GetMoney(MoneyType.Money);
            game.Run("tap " + Floor1 + "/OpenUIRoot/Upgrade UpgradeFloor");
            Assert.Equal(2, floor.Level);
            Assert.Equal(money - nextLevel.Cost, game.Stat.GetMoney(MoneyType.Money));
            Assert.True(floor.Gainer.Profit > profit);
            // Level 2 raises the profit and adds the guest npc_2 under the floor root.
            Assert.NotNull(game.Building.GetFloorRoot().Find("npc_2"));

            // Adding the negative of the balance brings money to 0, after which the upgrade is
            // refused and the level stays 2.
            game.Stat.AddMoney(MoneyType.Money, -game.Stat.GetMoney(MoneyType.Money));
            game.Run("tap " + Floor1 + "/OpenUIRoot/Upgrade UpgradeFloor");
            Assert.Equal(2, floor.Level);
        }
    }
}
