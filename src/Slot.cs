/*
 * The slot machine: five reels of symbols drawn from the symbol sets by frequency. A spin lands
 * the reels one after another, then computes and announces the wins and starts their display.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a spin of five reels. spin(true) marks the reels spinning, Update lands them left to right
/// on a timer (spin(false) lands the rest at once), and each landing refills that reel with six
/// symbols drawn by set frequency. Once the fifth reel lands, SpinEnded asks SlotCompute for the
/// wins, sets the state, hands the wins to SlotWins and raises the static events. SlotCredits,
/// SlotWins, SlotCompute and SlotLines must sit on the same object, since FindParts gets them with
/// GetComponent.
/// </summary>
public class Slot : MonoBehaviour
{
    public const int ReelCount = 5;
    /// <summary>
    /// Rows 0..5 run top to bottom at heights 3 down to -2; only rows 2 to 4 (heights 1, 0, -1) are
    /// in view and searched for scatters.
    /// </summary>
    public const int RowCount = 6; // a row above and below the view
    public const int FirstRowInView = 2;
    public const int LastRowInView = 4;
    const float SymbolHeight = 1f;
    const float ReelWidth = 1f;

    public static event Action<int> OnReelLand; // reel number from 1
    public static event Action<SlotScatterHitData> OnScatterSymbolHit;
    public static event Action<SlotWinData> OnLineWinComputed;
    public static event Action<int, int> OnSpinDone; // total won, number of wins
    public static event Action OnSpinDoneNoWins;
    public static event Action<SlotWinData, bool> OnLineWinDisplayed; // win, is first loop
    public static event Action<int> OnWinDisplayedCycle; // passes

    public List<SetsWrapper> symbolSets = new List<SetsWrapper>();
    public List<LinesWrapper> lines = new List<LinesWrapper>();
    public SlotReel[] reels;
    public SlotState state = SlotState.ready;

    [HideInInspector]
    public SlotComponents refs;

    public float spinTime = 1f;        // until the first reel lands
    public float reelLandDelay = 0.3f; // between reels landing

    float spinClock = 0f;
    /// <summary>
    /// Also the index of the next reel to land, so reels always land in order from the left.
    /// </summary>
    int reelsLanded = 0;

    void Awake()
    {
        FindParts();
        CreateReels();
    }

    void FindParts()
    {
        refs.credits = GetComponent<SlotCredits>();
        refs.wins = GetComponent<SlotWins>();
        refs.compute = GetComponent<SlotCompute>();
        refs.lines = GetComponent<SlotLines>();
    }

    // Makes the reel objects and their first symbols, where missing.
    void CreateReels()
    {
        // Reels are rebuilt only when the array is missing or the wrong length.
        if (reels == null || reels.Length != ReelCount)
        {
            reels = new SlotReel[ReelCount];
            for (int r = 0; r < ReelCount; r++)
            {
                GameObject reelObject = new GameObject("Reel" + (r + 1));
                reelObject.transform.SetParent(transform);
                reelObject.transform.localPosition = new Vector3((r - 2) * ReelWidth, 0f, 0f);
                reels[r] = reelObject.AddComponent<SlotReel>();
            }
        }
        // When symbolSets is still empty, as when Awake runs inside AddComponent before
        // SlotPrefabs adds the sets, the reels stay empty; spin calls this again to fill them.
        if (symbolSets.Count == 0)
        {
            return;
        }
        foreach (SlotReel reel in reels)
        {
            if (reel.symbols.Count != RowCount)
            {
                FillReel(reel);
            }
        }
    }

    // spin(true) starts a spin; spin(false) lands the reels still spinning at once.
    public void spin(bool start)
    {
        if (!start)
        {
            if (state == SlotState.spinning)
            {
                // Lands each remaining reel in order, raising OnReelLand for each, then finishes
                // the spin in this same call.
                while (reelsLanded < ReelCount)
                {
                    LandNextReel();
                }
                SpinEnded();
            }
            return;
        }
        // A start while spinning, or with no symbol sets to draw from, is ignored.
        if (state == SlotState.spinning || symbolSets.Count == 0)
        {
            return;
        }
        CreateReels();
        refs.wins.stopWins();
        refs.lines.hideLines();
        foreach (SlotReel reel in reels)
        {
            reel.spinning = true;
        }
        spinClock = 0f;
        reelsLanded = 0;
        state = SlotState.spinning;
    }

    void Update()
    {
        if (state != SlotState.spinning)
        {
            return;
        }
        spinClock += Time.deltaTime;
        // Reel k (from 0) lands once the clock reaches spinTime + k × reelLandDelay: with 1 s and
        // 0.3 s the reels land at 1.0, 1.3, 1.6, 1.9 and 2.2 s. The loop lets one long frame land
        // several reels.
        while (state == SlotState.spinning && reelsLanded < ReelCount
            && spinClock >= spinTime + reelsLanded * reelLandDelay)
        {
            LandNextReel();
        }
        // SpinEnded leaves the state ready or playingwins, so it runs once per spin.
        if (state == SlotState.spinning && reelsLanded == ReelCount)
        {
            SpinEnded();
        }
    }

    void LandNextReel()
    {
        SlotReel reel = reels[reelsLanded];
        reelsLanded++;
        // A reel's outcome is drawn only as it lands, not when the spin starts.
        FillReel(reel);
        reel.spinning = false;
        if (OnReelLand != null)
        {
            OnReelLand(reelsLanded);
        }
    }

    // Replaces the reel's symbols with new ones drawn by set frequency.
    void FillReel(SlotReel reel)
    {
        foreach (GameObject old in reel.symbols)
        {
            if (old != null)
            {
                Destroy(old);
            }
        }
        reel.symbols.Clear();
        bool scatterInView = false; // a reel shows at most one scatter: the game counts 3 to 5
        for (int row = 0; row < RowCount; row++)
        {
            int setIndex = DrawSet(scatterInView);
            // Only a scatter in rows 2..4 blocks later scatters; rows 0 and 1 are drawn first and
            // may still hold one out of view.
            if (row >= FirstRowInView && row <= LastRowInView && symbolSets[setIndex].typeofSet == SetsType.scatter)
            {
                scatterInView = true;
            }
            GameObject prefab = symbolSets[setIndex].symbolPrefab;
            GameObject symbol = Instantiate(prefab) as GameObject;
            symbol.name = prefab.name;
            symbol.transform.SetParent(reel.transform);
            symbol.transform.localPosition = new Vector3(0f, (3 - row) * SymbolHeight, 0f);
            symbol.GetComponent<SlotSymbol>().setIndex = setIndex;
            reel.symbols.Add(symbol);
        }
    }

    int DrawSet(bool noScatter)
    {
        int total = 0;
        foreach (SetsWrapper set in symbolSets)
        {
            total += Weight(set, noScatter);
        }
        // Weighted pick: with the ten sets of SlotPrefabs the total is 101 (95 without scatter); a
        // pick of 30 goes 30−14=16, 16−14=2, 2−12=−10, so set 2 is chosen.
        int pick = UnityEngine.Random.Range(0, total);
        for (int s = 0; s < symbolSets.Count; s++)
        {
            pick -= Weight(symbolSets[s], noScatter);
            if (pick < 0)
            {
                return s;
            }
        }
        // Reached only if no weight takes pick below zero; the last set is then returned.
        return symbolSets.Count - 1;
    }

    static int Weight(SetsWrapper set, bool noScatter)
    {
        // Negative frequencies weigh zero, and scatter sets weigh zero when noScatter is set.
        return (noScatter && set.typeofSet == SetsType.scatter) ? 0 : Math.Max(set.frequency, 0);
    }

    // All reels landed: compute, announce and start the display of the wins.
    void SpinEnded()
    {
        SlotWinSpin won = refs.compute.compute();
        // Copied because compute clears its own lists at the start of the next spin.
        List<SlotWinData> wins = new List<SlotWinData>(refs.compute.wins);
        List<SlotScatterHitData> hits = new List<SlotScatterHitData>(refs.compute.scatterHits);

        // Set before the wins start and the events fire, so their handlers see playingwins or
        // ready.
        state = (wins.Count > 0) ? SlotState.playingwins : SlotState.ready;
        refs.wins.startWins(wins);

        // Events go out in this order: each scatter hit, each win, OnSpinDone, then
        // OnSpinDoneNoWins only when nothing won.
        foreach (SlotScatterHitData hit in hits)
        {
            if (OnScatterSymbolHit != null)
            {
                OnScatterSymbolHit(hit);
            }
        }
        foreach (SlotWinData win in wins)
        {
            if (OnLineWinComputed != null)
            {
                OnLineWinComputed(win);
            }
        }
        if (OnSpinDone != null)
        {
            OnSpinDone(won.totalWon, wins.Count);
        }
        if (wins.Count == 0 && OnSpinDoneNoWins != null)
        {
            OnSpinDoneNoWins();
        }
    }

    /// <summary>
    /// C# lets only Slot raise its events, so other classes raise these two through these methods.
    /// </summary>
    internal static void RaiseLineWinDisplayed(SlotWinData win, bool isFirstLoop)
    {
        if (OnLineWinDisplayed != null)
        {
            OnLineWinDisplayed(win, isFirstLoop);
        }
    }

    internal static void RaiseWinDisplayedCycle(int passes)
    {
        if (OnWinDisplayedCycle != null)
        {
            OnWinDisplayedCycle(passes);
        }
    }
}
