/*
 * Computes a spin's wins from the symbols in view: line wins over the lines played (ways: the same
 * run of symbols found through several lines is one win) and scatter wins anywhere in view.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Computes a spin's wins from the landed reels. compute clears the last spin's lists, adds line
/// wins from the played lines, left to right with wilds joining any symbol, then scatter wins
/// counted anywhere in view, and sums their pays into spinWon. Slot copies wins and scatterHits
/// right after the call.
/// </summary>
public class SlotCompute : MonoBehaviour
{
    public List<SlotWinData> wins = new List<SlotWinData>();
    public List<SlotScatterHitData> scatterHits = new List<SlotScatterHitData>();
    public SlotWinSpin spinWon;

    public SlotWinSpin compute()
    {
        Slot slot = GetComponent<Slot>();
        wins.Clear();
        scatterHits.Clear();
        spinWon = new SlotWinSpin();

        ComputeLineWins(slot);
        ComputeScatterWins(slot);

        foreach (SlotWinData win in wins)
        {
            spinWon.totalWon += win.paid;
        }
        // Nothing here changes the adjusted total; it equals totalWon.
        spinWon.totalWonAdjusted = spinWon.totalWon;
        return spinWon;
    }

    void ComputeLineWins(Slot slot)
    {
        int betPerLine = slot.refs.credits.betPerLine;
        // Only the first linesPlayed lines count, and never more than there are lines.
        int lineCount = System.Math.Min(slot.refs.credits.linesPlayed, slot.lines.Count);
        for (int l = 0; l < lineCount; l++)
        {
            List<int> positions = slot.lines[l].positions;
            List<GameObject> run = new List<GameObject>();
            int runSet = -1;
            for (int r = 0; r < slot.reels.Length && r < positions.Count; r++)
            {
                GameObject symbol = slot.reels[r].symbols[positions[r]];
                SlotSymbol slotSymbol = symbol.GetComponent<SlotSymbol>();
                if (slot.symbolSets[slotSymbol.setIndex].typeofSet == SetsType.scatter)
                {
                    break;
                }
                // A wild joins any run; the first non-wild fixes the set. WILD WILD KING KING ACE
                // is a run of four of KING, paying pays[3] = 100 × betPerLine.
                if (!slotSymbol.IsWildSymbol)
                {
                    if (runSet == -1)
                    {
                        runSet = slotSymbol.setIndex;
                    }
                    else if (runSet != slotSymbol.setIndex)
                    {
                        break;
                    }
                }
                run.Add(symbol);
            }
            if (run.Count == 0)
            {
                continue;
            }
            if (runSet == -1)
            {
                // All wilds: the wild set pays for itself.
                runSet = run[0].GetComponent<SlotSymbol>().setIndex;
            }

            int pay = Pay(slot.symbolSets[runSet], run.Count) * betPerLine;
            // A zero pay (a run of one or two) is skipped, and so is a run of the same symbol
            // objects already paid through another line, so it is paid once.
            if (pay == 0 || FindWin(run) != null)
            {
                continue;
            }
            SlotWinData win = new SlotWinData();
            win.symbols = run;
            win.paid = pay;
            win.lineNumber = l;
            win.setIndex = runSet;
            wins.Add(win);
        }
    }

    void ComputeScatterWins(Slot slot)
    {
        int totalBet = slot.refs.credits.totalBet();
        for (int s = 0; s < slot.symbolSets.Count; s++)
        {
            if (slot.symbolSets[s].typeofSet != SetsType.scatter)
            {
                continue;
            }
            List<GameObject> found = new List<GameObject>();
            foreach (SlotReel reel in slot.reels)
            {
                for (int row = Slot.FirstRowInView; row <= Slot.LastRowInView; row++)
                {
                    if (reel.symbols[row].GetComponent<SlotSymbol>().setIndex == s)
                    {
                        found.Add(reel.symbols[row]);
                    }
                }
            }
            if (found.Count == 0)
            {
                continue;
            }

            SlotScatterHitData hit = new SlotScatterHitData();
            hit.setIndex = s;
            // A hit is reported even when its count pays nothing.
            hit.hits = found.Count;
            scatterHits.Add(hit);

            // Scatters pay on the total bet: three scatters at bet 2 on 10 lines pay pays[2] = 2 ×
            // 20 = 40.
            int pay = Pay(slot.symbolSets[s], found.Count) * totalBet;
            if (pay != 0)
            {
                SlotWinData win = new SlotWinData();
                win.symbols = found;
                win.paid = pay;
                // -1 marks a win found in view, not on a line.
                win.lineNumber = -1;
                win.setIndex = s;
                wins.Add(win);
            }
        }
    }

    // Pay of count of a kind; more than the pays listed pay as the last.
    static int Pay(SetsWrapper set, int count)
    {
        if (set.pays == null || set.pays.Length == 0)
        {
            return 0;
        }
        // count is at least 1 here; five of a kind with five pays reads pays[4], and a count above
        // the length reads the last pay.
        return set.pays[System.Math.Min(count, set.pays.Length) - 1];
    }

    SlotWinData FindWin(List<GameObject> symbols)
    {
        foreach (SlotWinData win in wins)
        {
            if (win.symbols.Count != symbols.Count)
            {
                continue;
            }
            bool same = true;
            for (int i = 0; i < symbols.Count && same; i++)
            {
                same = win.symbols[i] == symbols[i];
            }
            if (same)
            {
                return win;
            }
        }
        return null;
    }
}
