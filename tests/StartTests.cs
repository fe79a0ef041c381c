/*
 * A fresh GameSession logs the app opening and title, then shows the GDPR consent window; only
 * after its confirm and a two-second wait does the game scene appear, with idol selection,
 * background music and a closed first floor.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartAsksConsentThenLoadsMainAndShowsIdolSelection()
    {
        using (var game = new GameSession())
        {
            Assert.Contains("App_Open", game.Output);
            Assert.Contains("Title", game.Output);
            Assert.Contains("window GDPRWin", game.Run("show"));

            game.Run("tap UI Root/GDPRWin OnClickConfirm", "wait 2");
            string shown = game.Run("show");

            // The app's scene state machine must have moved to the Game key.
            Assert.Equal(MainApplication.SceneState.Game, game.App._stateMachine.CurrentKey);
            Assert.Contains("window IdolSelectWin", shown);
            Assert.Contains("music bgm", shown);
            Assert.Contains("floor 1: Closed", shown);
        }
    }
}
