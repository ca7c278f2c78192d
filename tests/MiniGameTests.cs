// The mini games and screens around the reels: pay table, double-up, free-games end frame,
// sound buttons, menu and back.
using System.Linq;
using UnityEngine;
using Xunit;

public class MiniGameTests : GameTest
{
    // Boot's EngineHost.Reset reseeds Random from RANDOM_SEED (unset): seed again.
    void Enter()
    {
        Boot();
        Play();
        // Seeded after Play, so the spins and card draws that follow start from the same state on
        // each run.
        UnityEngine.Random.InitState(7);
    }

    // Symbol set frequencies in set order; sets not given get 0.
    static void Freq(params int[] f)
    {
        for (int i = 0; i < Game.slot.symbolSets.Count; i++)
        {
            // Freq(1) makes set 0 the only set that lands, which gives the wins these tests rely
            // on.
            Game.slot.symbolSets[i].frequency = i < f.Length ? f[i] : 0;
        }
    }

    /// <summary>
    /// Trimmed lines, so whole-line checks ignore the screen's indentation.
    /// </summary>
    static string[] Lines(string screen) => screen.Split('\n').Select(l => l.Trim()).ToArray();

    static void Clean() => Assert.Empty(EngineHost.Exceptions);

    [Fact]
    public void PayTableShowsTheSetsPaysAndCloses()
    {
        Enter();
        // With NINE's 3x pay set to 0 it drops out of the pay text, which lists only 5x and 4x for
        // NINE while TEN keeps its 3x.
        Game.slot.symbolSets[0].pays[2] = 0;
        string s = Run("paytable");
        Assert.Contains("PayText: NINE  5x 125  4x 50 / TEN  5x 125  4x 50  3x 20 / JACK  5x 200", s);
        Assert.Contains(" / SCATTER  5x 20  4x 5  3x 2  (x TOTAL BET)", s);
        Assert.Contains("PayTableButton [PAY TABLE] hidden", Lines(s));
        // Spinning is refused while the pay table is open.
        Assert.StartsWith("SpinButton is disabled", Run("spin"));

        s = Run("close");
        Assert.Null(Game.ShowedMiniGame);
        Assert.DoesNotContain("PayText", s);
        Assert.Contains("PayTableButton [PAY TABLE] shown", Lines(s));
        Assert.Contains("SpinButton [SPIN] shown", Lines(s));
        Run("spin");
        Assert.Equal(SlotState.spinning, Game.slot.state);
        Clean();
    }

    [Fact]
    public void DoubleUpPaysTwiceNothingOrTheWin()
    {
        Enter();
        Freq(1);
        // card to pick (0: none), then what the win becomes; a second pick (card 5, lower) is ignored.
        foreach (var (pick, times) in new[] { (2, 2), (3, 0), (4, 1), (0, 1) })
        {
            Run("spin");
            Run("wait 4");
            int credits = Game.Credits, win = Game.LastWin;
            Assert.True(win > 0);
            Assert.StartsWith("===", Run("2x"));
            CardScript[] cards = Game.ShowedMiniGame.GetComponentsInChildren<CardScript>();
            // The expected outcomes match comparing the picked card with the first card's 8: card
            // 2 (12) doubles, card 3 (3) loses, card 4 (8) returns the win, and no pick keeps it.
            int[] weights = { 8, 12, 3, 8, 3 };
            for (int i = 0; i < 5; i++)
            {
                cards[i].Weight = weights[i];
            }
            if (pick > 0)
            {
                Run("card " + pick);
                Run("card 5");
            }
            // A later pick of card 5, weight 3, would lose, so an unchanged Bonus shows that it
            // was ignored.
            Assert.Equal(win * times, Game.ShowedMiniGame.GetComponent<MiniGame2xMultipleScript>().Bonus);

            string s = Run("close");
            // The win is paid only at close, through the double-up result.
            Assert.Equal(credits + win * times, (int)Game.Credits);
            Assert.Null(Game.ShowedMiniGame);
            Assert.Contains("LastWinText: 0", Lines(s));
            Assert.Contains("SpinButton [SPIN] shown", Lines(s));
            Assert.Contains("Multiply2XButton [2X] hidden", Lines(s));
        }
        Clean();
    }

    [Fact]
    public void FreeGamesEndFrameShowsFeatureWinAndGamesPlayed()
    {
        Enter();
        // Set 0 and set 9, the scatter, land two to one, so free games start within a few spins.
        Freq(2, 0, 0, 0, 0, 0, 0, 0, 0, 1);
        for (int n = 0; n < 10 && Game.CountFreeGame == 0; n++)
        {
            Run("spin");
            Run("wait 6");
        }
        int games = Game.CountFreeGame, credits = Game.Credits;
        // The range covers a start by three or more scatters (10 games for three, 15 for four).
        Assert.InRange(games, 10, 25);

        // Only set 0 from here on, so no scatter adds free games.
        Freq(1);
        Run("auto");
        for (int n = 0; n < 40 && Game.ShowedFreeGameMenu == null; n++)
        {
            Run("wait 5");
        }
        string s = Run("wait 1");
        // Every credit gained since the free games began counts as the feature win.
        int won = Game.Credits - credits;
        Assert.True(won > 0);
        Assert.Contains($"EndGameText: FEATURE WIN {won} / FREE GAMES PLAYED {games}", s);
        Assert.Contains("[sound] end_free_game", Log);
        GameObject frame = Game.ShowedFreeGameMenu;
        Renderer text = frame.GetComponent<MenuFreeGameScript>().EndGameText.GetComponent<Renderer>();
        // The end text must be drawn above its frame.
        Assert.True(text.sortingOrder > frame.GetComponent<Renderer>().sortingOrder);

        Run("spin");
        Assert.DoesNotContain("EndGameText", Run("wait 1"));
        Clean();
    }

    [Fact]
    public void SoundOffStopsTheSoundsAndSoundOnBringsThemBack()
    {
        Enter();
        Freq(1);
        Run("spin");
        AudioSource[] sources = Game.GetComponents<AudioSource>();
        Assert.Contains(sources, a => a.isPlaying && a.clip.name == "spin");
        Assert.True(Game.SoundBackground.isPlaying);

        string s = Run("soundoff");
        // Muting stops every source, including the spin sound that was playing.
        Assert.DoesNotContain(sources, a => a.isPlaying);
        Assert.Contains("SoundOnButton [SOUND ON] shown", Lines(s));
        Assert.Contains("SoundOffButton [SOUND OFF] hidden", Lines(s));
        // Only log lines written after muting are checked for sounds.
        int from = Log.Count;
        Run("wait 4");
        Run("spin");
        Run("wait 4");
        Assert.DoesNotContain(Log.Skip(from), l => l.StartsWith("[sound]"));

        s = Run("soundon");
        // Sound on restarts the background music at once.
        Assert.Contains("[sound] background", Lines(s));
        Assert.True(Game.SoundBackground.isPlaying);
        Assert.Contains("SoundOnButton [SOUND ON] hidden", Lines(s));
        Assert.Contains("SoundOffButton [SOUND OFF] shown", Lines(s));
        Clean();
    }

    [Fact]
    public void MenuAndBackKeepsTheCredits()
    {
        Enter();
        Freq(1);
        Run("spin");
        Run("wait 4");
        // The win not yet paid goes into the credits.
        Assert.True(Game.LastWin > 0);
        // The win is not in Credits yet; leaving for the menu pays it.
        int credits = Game.Credits + Game.LastWin;
        int ads = Log.Count(l => l.EndsWith("interstitial shown"));

        Assert.Contains("=== MainMenuScene", Run("menu"));
        Assert.True(ManagerSingleton.Instance.IsBackFromGame);
        Run("wait 2");
        // Coming back to the menu shows another interstitial.
        Assert.True(Log.Count(l => l.EndsWith("interstitial shown")) > ads);

        Assert.Contains("CreditsText: " + credits, Lines(Play()));
        Assert.Equal(credits, (int)Game.Credits);

        // One lost at the double-up does not.
        Freq(1);
        Run("spin");
        Run("wait 4");
        credits = Game.Credits;
        Run("2x");
        CardScript[] cards = Game.ShowedMiniGame.GetComponentsInChildren<CardScript>();
        // Card 3's weight of 3 against the first card's 8 loses, as in the double-up test.
        cards[0].Weight = 8;
        cards[2].Weight = 3;
        Run("card 3");
        Run("menu");
        // The credits stay as they were before the double-up, without the lost win.
        Assert.Contains("CreditsText: " + credits, Lines(Play()));
        Clean();
    }
}
