/*
 * Smoke test: boots into the main menu, enters the game scene and spins; the spin takes the total
 * bet from the credits at once and is no longer spinning 8 s later.
 */
using Xunit;

public class BuildTests : GameTest
{
    [Fact]
    public void StartPlayAndSpinTakesTheTotalBet()
    {
        Assert.Contains("MainMenuScene", Boot());
        Assert.Contains("GameScene", Play());
        int credits = Game.Credits;
        int bet = Game.slot.refs.credits.totalBet();

        string screen = Run("spin");
        Assert.Contains("CreditsText: " + (credits - bet), screen);
        Run("wait 8");
        Assert.NotEqual(SlotState.spinning, Game.slot.state);
        Assert.Empty(UnityEngine.EngineHost.Exceptions);
    }
}
