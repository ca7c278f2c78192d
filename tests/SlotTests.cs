/*
 * Drives real spins and the win computation to check pays, credits, free games, the bonus game and
 * the event order. Place hooks the static reel-landed event so that, when the last reel lands,
 * Fill writes a view of set indices into the reels' symbols before wins are computed. pending
 * stays static so that Dispose can unhook a handler whose last reel never landed. Compute fills
 * the reels and runs the computation directly, without a spin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class SlotTests : GameTest
{
    // Views (rows 2..4, a digit per reel = set index; 8 wild, 9 scatter).
    static readonly string[] NoWin = { "14725", "25036", "36147" };
    static readonly string[] Nines = { "00045", "14656", "25767" };   // one way: NINE x3 = 20 x bet
    /// <summary>
    /// One scatter per reel: S3 has them on reels 1, 3 and 5, S4 adds reel 4, S5 adds reel 2.
    /// </summary>
    static readonly string[] S3 = { "94725", "25936", "36149" };
    static readonly string[] S4 = { "94795", "25936", "36149" };
    static readonly string[] S5 = { "94795", "29936", "36149" };

    static Action<int> pending;

    public override void Dispose()
    {
        // Unhooked before the engine reset, so no handler on the static event carries into the
        // next test.
        Slot.OnReelLand -= pending;
        pending = null;
        base.Dispose();
    }

    static string Start()
    {
        Commands.Start();
        Run("wait 5");
        Run("play");
        string screen = Run("wait 3");
        UnityEngine.Random.InitState(7);
        return screen;
    }

    static Slot S => Game.slot;

    // Puts the view in place as the last reel lands, before the spin's wins are computed.
    static void Place(string[] view)
    {
        pending = r =>
        {
            // Reels are numbered from 1, as the event order test shows, so only the last reel's
            // landing acts.
            if (r < Slot.ReelCount) return;
            // Unhooks itself first, so later spins land as drawn.
            Slot.OnReelLand -= pending;
            Fill(view);
        };
        Slot.OnReelLand += pending;
    }

    static void Fill(string[] view, int outside = -1)
    {
        // Rows outside 2..4 take outside, or stay as drawn when it is -1.
        for (int r = 0; r < 5; r++)
            for (int row = 0; row < Slot.RowCount; row++)
            {
                bool shown = row >= 2 && row <= 4;
                // A digit character minus '0' gives the set: NoWin's row 2 on reel 3 is '7', so
                // set 7.
                int set = shown ? view[row - 2][r] - '0' : outside;
                if (set < 0) continue;
                SlotSymbol s = S.reels[r].symbols[row].GetComponent<SlotSymbol>();
                SlotSymbol p = S.symbolSets[set].symbolPrefab.GetComponent<SlotSymbol>();
                s.setIndex = set;
                // Only the set index, the wild and scatter flags and the name are copied from the
                // set's prefab.
                s.IsWildSymbol = p.IsWildSymbol;
                s.IsScatterSymbol = p.IsScatterSymbol;
                s.gameObject.name = p.gameObject.name;
            }
    }

    // Every reel NINE, which pays nothing: spins without wins.
    static void Blank()
    {
        for (int i = 0; i < S.symbolSets.Count; i++)
            S.symbolSets[i].frequency = i == 0 ? 1 : 0;
        // All pays are zero, so NINE's ways pay nothing.
        S.symbolSets[0].pays = new int[5];
    }

    static string Spin(string[] view, float wait = 3)
    {
        Place(view);
        Run("spin");
        return Run("wait " + wait);
    }

    static void Done() => Assert.Empty(EngineHost.Exceptions);

    [Fact]
    public void SpinPaysIntoLastWinThenCreditsAndCreditsSurviveARestart()
    {
        Assert.Contains("CreditsText: 10000", Start());
        string s = Spin(Nines, 2.4f);
        // The bet is taken at once, 10000 - 243 = 9757, while the win of 20 waits in LastWin.
        Assert.Contains("CreditsText: 9757", s);
        Assert.Contains("LastWinText: 20", s);
        Assert.Contains("ScoreText: 20", s);
        Assert.Contains("ScoreText: Line 1", s);
        Place(NoWin);
        s = Run("spin");
        // The next spin pays the 20 and takes the bet: 9757 + 20 - 243 = 9534.
        Assert.Contains("CreditsText: 9534", s);
        Assert.Contains("LastWinText: 0", s);
        Assert.Contains("CreditsText: 9534", Start());
        Done();
    }

    [Fact]
    public void StopLandsTheSpinAtOnce()
    {
        Start();
        Place(NoWin);
        Run("spin");
        Assert.Contains("reels (spinning)", Run("wait 0.3"));
        string s = Run("stop");
        Assert.Contains("reels:", s);
        Assert.DoesNotContain("(spinning)", s);
        // Row 2 of NoWin, sets 1 4 7 2 5, shown by name: the placed view landed.
        Assert.Contains("TEN       KING      BELL      JACK      ACE", s);
        Assert.Equal(SlotState.ready, S.state);
        Assert.Contains("StopButton [STOP] hidden", Run("wait 0.1"));
        Done();
    }

    [Fact]
    public void AutoSpinKeepsSpinningUntilStopAuto()
    {
        Start();
        // No wins, so the auto spins follow one another without win displays.
        Blank();
        Run("auto");
        string s = Run("wait 10");
        Assert.True(Count("[sound] spin") >= 4);
        Assert.Contains("StopAutoSpinButton [STOP AUTO] shown", s);
        Run("autostop");
        int spins = Count("[sound] spin");
        s = Run("wait 10");
        Assert.Equal(spins, Count("[sound] spin"));
        Assert.Contains("AutoSpinButton [AUTO] shown", s);
        Assert.Contains("StopAutoSpinButton [STOP AUTO] hidden", s);
        Done();
    }

    [Fact]
    public void LinesBetAndMaxBetSetTheBetAndASpinLowersWhatCreditsCantCover()
    {
        Assert.Contains("TotalBetText: 243", Start());
        string s = Run("lines-");
        // The total bet is lines times bet per line: 242 × 2 = 484, and at max bet 243 × 10 =
        // 2430.
        Assert.Contains("CountLinesText: 242", s);
        Assert.Contains("TotalBetText: 242", s);
        s = Run("bet+");
        Assert.Contains("BetPerLineText: 2", s);
        Assert.Contains("TotalBetText: 484", s);
        s = Run("maxbet");
        Assert.Contains("CountLinesText: 243", s);
        Assert.Contains("BetPerLineText: 10", s);
        Assert.Contains("TotalBetText: 2430", s);

        // Stored credits of 1000, below max bet's 2430, are picked up by the restart.
        ObscuredPrefs.SetInt("Credits", 1000);
        Start();
        Blank();
        Run("maxbet");
        s = Run("spin");
        // The spin lowers the bet per line to the most the credits cover: 243 × 4 = 972, leaving
        // 28, where 5 would need 1215.
        Assert.Contains("BetPerLineText: 4", s);
        Assert.Contains("TotalBetText: 972", s);
        Assert.Contains("CreditsText: 28", s);
        Run("wait 3");
        // With 28 credits left, bet+ gives 1.
        Assert.Contains("BetPerLineText: 1", Run("bet+"));
        Done();
    }

    [Fact]
    public void ThreeScattersGiveTenFreeSpinsWithDoubledWins()
    {
        Start();
        string s = Spin(S3, 5);
        Assert.Contains("QtyFreeGameText: 10", s);
        // Three scatters pay 2 × the total bet: 10000 - 243 + 486.
        Assert.Contains("CreditsText: " + (10000 - 243 + 2 * 243), s);
        int credits = Game.Credits;
        for (int i = 0; i < 10; i++)
        {
            s = Spin(Nines, 3.5f);
            // Free spins cost nothing and double the NINE way's 20 to 40; the tenth shows 0 while
            // the end frame shows 10 × 40 = 400.
            Assert.Contains("LastWinText: " + (i < 9 ? "40" : "0"), s);
        }
        Assert.Contains("EndGameText: FEATURE WIN 400 / FREE GAMES PLAYED 10", s);
        Assert.Contains("CreditsText: " + (credits + 400), s);

        Assert.Contains("QtyFreeGameText: 15", Spin(S4, 5));
        Assert.Contains("QtyFreeGameText: 39", Spin(S5, 5));
        Done();
    }

    [Fact]
    public void BonusGameAfterTheSixtiethSpinPaysTheFirstGirlFoundThreeTimes()
    {
        Start();
        Blank();
        Run("auto");
        string s = "";
        for (int i = 0; i < 200 && !s.Contains("StartBonusGameText: BONUS GAME"); i++)
            s = Run("wait 0.5");
        Assert.Contains("StartBonusGameText: BONUS GAME", s);
        Assert.Equal(20, Count("[sound] spin"));
        s = Run("wait 4.5");
        Assert.Equal(16, Count("cell ", s));
        int credits = Game.Credits;
        BonusGameScript b = Game.BonusGameInstance.GetComponent<BonusGameScript>();
        for (int n = 1; n <= 16 && !b.BonusGameEnded; n++)
            Run("cell " + n);
        int[] counts = { b.CountOpenCellGirl1, b.CountOpenCellGirl2, b.CountOpenCellGirl3, b.CountOpenCellGirl4 };
        // Girls 1-4 pay 30, 15, 25 and 20 times the total bet; the girl with three open cells sets
        // the multiple.
        int multiple = new[] { 30, 15, 25, 20 }[Array.FindIndex(counts, c => c == 3)];
        Assert.Equal(1, counts.Count(c => c == 3));
        s = Run("wait 7");
        Assert.Null(Game.BonusGameInstance);
        // Paid as the multiple × 243, the total bet.
        Assert.Contains("CreditsText: " + (credits + multiple * 243), s);
        Done();
    }

    /// <summary>
    /// Counts the screen lines that start with part, ignoring leading spaces.
    /// </summary>
    static int Count(string part, string s) => s.Split('\n').Count(l => l.TrimStart().StartsWith(part));

    static SlotCompute Compute(string[] view, int outside = -1)
    {
        Fill(view, outside);
        // Runs the computation on the filled reels without a spin.
        S.refs.compute.compute();
        return S.refs.compute;
    }

    [Fact]
    public void WaysArePaidOnceAndTheWildStandsIn()
    {
        Start();
        SlotCompute c = Compute(Nines);
        Assert.Single(c.wins);
        Assert.Equal(20, c.spinWon.totalWon);
        Assert.Equal(new[] { 0, 0, 0 }, c.wins[0].symbols.Select(o => o.GetComponent<SlotSymbol>().setIndex));

        // NINE in all three rows of reels 1-3: 3 × 3 × 3 = 27 ways, each paying 20.
        c = Compute(new[] { "00045", "00056", "00067" });
        Assert.Equal(27, c.wins.Count);
        Assert.Equal(27 * 20, c.spinWon.totalWon);

        S.refs.credits.betPerLine = 3;
        // The wild on reel 2 stands in for NINE; with a bet of 3 it pays 20 × 3 = 60.
        c = Compute(new[] { "08045", "14656", "25767" });
        Assert.Single(c.wins);
        Assert.Equal(0, c.wins[0].setIndex);
        Assert.Equal(60, c.wins[0].paid);
    }

    [Fact]
    public void ScattersCountInViewAndOnlyTheLinesPlayedPay()
    {
        Start();
        // Scatters fill the rows outside the view too, yet only the three in view count.
        SlotCompute c = Compute(S3, 9);
        Assert.Equal(3, c.scatterHits.Single().hits);
        SlotWinData w = c.wins.Single();
        // The scatter win has line -1 and pays 2 × 243.
        Assert.Equal((-1, 9, 2 * 243), (w.lineNumber, w.setIndex, w.paid));
        c = Compute(new[] { "14725", "25036", "36149" }, 9);
        Assert.Equal(1, c.scatterHits.Single().hits);
        Assert.Empty(c.wins);

        string[] low = { "14656", "25767", "00045" };
        S.refs.credits.linesPlayed = 234;
        Assert.Empty(Compute(low).wins);
        S.refs.credits.linesPlayed = 235;
        Assert.Equal(234, Compute(low).wins.Single().lineNumber);
    }

    [Fact]
    public void EventsComeInTheOrderTheHandlersRelyOn()
    {
        Start();
        List<string> e = new List<string>();
        Action<int> land = r => e.Add("L" + r);
        Action<SlotScatterHitData> scatter = h => e.Add("S" + h.hits);
        Action<SlotWinData> won = w => e.Add("W" + w.paid);
        Action<int, int> done = (t, n) => e.Add("D" + t + "/" + n);
        Action none = () => e.Add("N");
        Action<SlotWinData, bool> shown = (w, first) => e.Add(first ? "F" : "R");
        Action<int> cycle = p => e.Add("C" + p);
        Slot.OnReelLand += land;
        Slot.OnScatterSymbolHit += scatter;
        Slot.OnLineWinComputed += won;
        Slot.OnSpinDone += done;
        Slot.OnSpinDoneNoWins += none;
        Slot.OnLineWinDisplayed += shown;
        Slot.OnWinDisplayedCycle += cycle;
        try
        {
            Spin(new[] { "00045", "14696", "25767" }, 3);
            // Landings, scatter hit, line win, spin done with total and count, first display,
            // cycle 1, then repeats; only the first 11 are checked because the display keeps
            // cycling.
            Assert.Equal("L1 L2 L3 L4 L5 S1 W20 D20/1 F C1 R", string.Join(" ", e.Take(11)));
            e.Clear();
            Spin(NoWin, 3);
            // Without wins, spin done reports 0/0 before the no-wins event.
            Assert.Equal("L1 L2 L3 L4 L5 D0/0 N", string.Join(" ", e));
        }
        finally
        {
            Slot.OnReelLand -= land;
            Slot.OnScatterSymbolHit -= scatter;
            Slot.OnLineWinComputed -= won;
            Slot.OnSpinDone -= done;
            Slot.OnSpinDoneNoWins -= none;
            Slot.OnLineWinDisplayed -= shown;
            Slot.OnWinDisplayedCycle -= cycle;
        }
        Done();
    }
}
