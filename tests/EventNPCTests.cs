/*
 * Tests the visiting event NPCs: when they appear and leave, the reward window that a tap opens,
 * paying that reward by closing, by video or with diamonds, and bought visitors joining the walk.
 * Walking lists the active NPCs under the scene root. TapNextVisitor waits for one, taps it and
 * returns its reward row. Offered reads the amount that the open window holds.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EventNPCTests
{
    // Fresh game, floor 1 (DPS 10), TapRewardF 30: fan (money, rate 1), crystal fan (diamond, 2), pop fan (POP, rate 1 x 0.05,
    // a float: compared to 4 places).
    static readonly Dictionary<int, double> FirstRewards = new Dictionary<int, double> { { 0, 300 }, { 1, 2 }, { 2, 15 } };

    static List<EventNPC> Walking(GameSession game)
    {
        List<EventNPC> npcs = new List<EventNPC>();
        // Inactive NPCs are included in the search and then filtered by activeInHierarchy, so only
        // NPCs on screen count.
        foreach (EventNPC npc in GameHost.Find("UI Root/EventNPCSceneRoot").GetComponentsInChildren<EventNPC>(true))
        {
            if (npc.gameObject.activeInHierarchy)
                npcs.Add(npc);
        }
        return npcs;
    }

    // Waits for the visitor of the global group, taps it (through the building's input) and returns its row.
    static EventNPCRewardInfo TapNextVisitor(GameSession game)
    {
        // Waits at most 30 one-second steps. If no visitor has come by then, indexing the empty
        // list throws and the test fails.
        for (int i = 0; i < 30 && Walking(game).Count == 0; i++)
            game.Run("wait 1");
        EventNPC npc = Walking(game)[0];
        game.Run("tap " + GameHost.PathOf(npc.transform));
        Assert.True(game.IsOpen(WinNames.RewardNPCWin));
        // The reward row is looked up by the tapped NPC's InfoTableID.
        return game.Building.TableData.GetData(TableDataID.EventNPCRewardInfo, npc.InfoTableID) as EventNPCRewardInfo;
    }

    static double Offered(GameSession game)
    {
        RewardNPCWin win = game.Window<RewardNPCWin>(WinNames.RewardNPCWin);
        // Reads the window's private "money" field through reflection. The field must exist and
        // hold a double, or this throws.
        return (double)typeof(RewardNPCWin).GetField("money", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(win);
    }

    [Fact]
    public void VisitorAppearsAfterIntervalWalksAwayAndComesBack()
    {
        using (var game = new GameSession())
        {
            game.StartNewGame();
            // With 15 seconds of waiting no visitor is out yet; after 6 more, exactly one is.
            game.Run("wait 15");
            Assert.Empty(Walking(game));
            game.Run("wait 6");
            EventNPC npc = Assert.Single(Walking(game));
            Assert.Equal((int)NPCCategory.NPC, npc.Category);
            Assert.Contains("world " + GameHost.PathOf(npc.transform) + " (EventNPC)", game.Run("show"));
            Vector3 before = npc.transform.localPosition;
            game.Run("wait 1");
            // One second later the visitor has moved along x but not along y.
            Assert.NotEqual(before.x, npc.transform.localPosition.x);
            Assert.Equal(before.y, npc.transform.localPosition.y);

            // Ten more seconds and it has left and been parked at InvalidNPCPos. Another 21 bring
            // it, or another visitor, back.
            game.Run("wait 10");
            Assert.Empty(Walking(game));
            Assert.Equal(Constants.InvalidNPCPos, npc.transform.localPosition);
            game.Run("wait 21");
            Assert.Single(Walking(game));
        }
    }

    [Fact]
    public void TapOffersRowRewardCloseOrVideoPaysIt()
    {
        using (var game = new GameSession())
        {
            game.StartNewGame();
            EventNPCRewardInfo row = TapNextVisitor(game);
            MoneyType type = (MoneyType)row.Type;
            double before = game.Stat.GetMoney(type);
            // Compared to 4 decimal places because the pop fan's reward comes from a float rate.
            Assert.Equal(FirstRewards[row.ID], Offered(game), 4);
            Assert.Contains("MoneyAmount: " + FirstRewards[row.ID], game.Run("show"));
            // Closing the window pays the offered amount once.
            game.Run("tap UI Root/" + WinNames.RewardNPCWin + " Close");
            Assert.False(game.IsOpen(WinNames.RewardNPCWin));
            Assert.Equal(before + FirstRewards[row.ID], game.Stat.GetMoney(type), 4);

            type = (MoneyType)TapNextVisitor(game).Type;
            double offered = Offered(game);
            before = game.Stat.GetMoney(type);
            // The video button pays twice the offer and closes the window.
            game.Run("tap UI Root/" + WinNames.RewardNPCWin + "/ShowAD OnClickShowAD");
            Assert.False(game.IsOpen(WinNames.RewardNPCWin));
            Assert.Equal(before + offered * 2, game.Stat.GetMoney(type));
        }
    }

    [Fact]
    public void DiamondButtonRefusedWithoutDiamondsPaysTripleForThree()
    {
        using (var game = new GameSession())
        {
            game.StartNewGame();
            MoneyType type = (MoneyType)TapNextVisitor(game).Type;
            double offered = Offered(game);
            // 2 diamonds are fewer than the 3 this button costs: the window stays open and no
            // balance changes.
            game.Stat.SetMoney(MoneyType.Diamond, 2);
            double before = game.Stat.GetMoney(type);
            game.Run("tap UI Root/" + WinNames.RewardNPCWin + "/ConsumeDiamond OnClickConsumeDiamond");
            Assert.True(game.IsOpen(WinNames.RewardNPCWin));
            Assert.Equal(2, game.Stat.GetMoney(MoneyType.Diamond));
            Assert.Equal(before, game.Stat.GetMoney(type));

            game.Stat.SetMoney(MoneyType.Diamond, 10);
            before = game.Stat.GetMoney(type);
            game.Run("tap UI Root/" + WinNames.RewardNPCWin + "/ConsumeDiamond OnClickConsumeDiamond");
            Assert.False(game.IsOpen(WinNames.RewardNPCWin));
            // When the reward is itself diamonds, the balance loses 3 and gains three times the
            // offer. The crystal fan's offer of 2 gives 3 - 6 = -3 paid, so 10 becomes 13.
            double diamondsPaid = type == MoneyType.Diamond ? 3 - offered * 3 : 3;
            Assert.Equal(10 - diamondsPaid, game.Stat.GetMoney(MoneyType.Diamond));
            if (type != MoneyType.Diamond)
                Assert.Equal(before + offered * 3, game.Stat.GetMoney(type));
        }
    }

    [Fact]
    public void BoughtPetFanAndTruckJoinTheVisitors()
    {
        using (var game = new GameSession())
        {
            game.StartNewGame();
            // Before anything is bought, every visitor is of the plain NPC category.
            game.Run("wait 31");
            Assert.DoesNotContain(Walking(game), n => n.Category != (int)NPCCategory.NPC);

            // 9 diamonds pay for the three purchases below at 3 each, leaving 0.
            game.Stat.SetMoney(MoneyType.Diamond, 9);
            game.Run("tap UI Root/BotHUD OpenManagementWin", "tap UI Root/ManagementWin/PetToggle OnPetToggleChanged",
                "tap UI Root/ManagementWin/petPanel/Grid/IdolPetElementWin_0/BuyButton OnClickCrystalButton",
                "tap UI Root/CommonBuyWin OnClickConfirm",
                "tap UI Root/BotHUD OpenSupporterWin", "tap UI Root/SupporterWin/SpecialFanToggle OnSpecialFanToggleChanged",
                "tap UI Root/SupporterWin/SpecialFanPanel/Grid/SupportFanElementWin_0/BuyButton OnClickCrystalButton",
                "tap UI Root/CommonBuyWin OnClickConfirm",
                "tap UI Root/SupporterWin/FoodTruckToggle OnFoodTruckToggleChanged",
                "tap UI Root/SupporterWin/FoodTruckPanel/Grid/SupportTruckElementWin_0/BuyButton OnClickCrystalButton",
                "tap UI Root/CommonBuyWin OnClickConfirm");
            Assert.Equal(0, game.Stat.GetMoney(MoneyType.Diamond));
            // Reward NPC ids 3, 5 and 7 are recorded for the pet, fan and truck, in purchase
            // order.
            Assert.Equal(new List<int> { 3, 5, 7 }, game.Stat.GetBuyRewardNPCID());

            game.Run("wait 30");
            List<int> ids = Walking(game).ConvertAll(n => n.InfoTableID);
            Assert.Contains(3, ids);
            Assert.Contains(5, ids);
            Assert.Contains(7, ids);
            Floor floor1 = game.Building.GetFloor(1);
            EventNPC pet = Walking(game).Find(n => n.InfoTableID == 3);
            // The pet walks at the height of floor 1's left character position.
            Assert.Equal(floor1.CharPosLeft.position.y, pet.transform.position.y);
        }
    }
}
