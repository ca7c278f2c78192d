/*
 * The bet: bet per line (1..10) and lines played (1..number of lines); total bet is their product.
 */
using System;
using UnityEngine;

/// <summary>
/// Holds the bet: betPerLine in 1..10 and linesPlayed in 1 up to the Slot's line count; totalBet
/// multiplies them, 3 per line on 20 lines betting 60.
/// </summary>
public class SlotCredits : MonoBehaviour
{
    public const int MaxBetPerLine = 10;

    public int betPerLine = 1;
    public int betPerLineIndex = 0; // betPerLine - 1
    public int linesPlayed = 1;

    public int totalBet()
    {
        return betPerLine * linesPlayed;
    }

    public void incLinesPlayed()
    {
        linesPlayed = Math.Clamp(linesPlayed + 1, 1, MaxLines());
    }

    public void decLinesPlayed()
    {
        linesPlayed = Math.Clamp(linesPlayed - 1, 1, MaxLines());
    }

    public void incBetPerLine()
    {
        SetBetPerLine(betPerLine + 1);
    }

    public void decBetPerLine()
    {
        SetBetPerLine(betPerLine - 1);
    }

    void SetBetPerLine(int bet)
    {
        betPerLine = Math.Clamp(bet, 1, MaxBetPerLine);
        // Kept in step so betPerLineIndex stays betPerLine − 1 after every change.
        betPerLineIndex = betPerLine - 1;
    }

    int MaxLines()
    {
        Slot slot = GetComponent<Slot>();
        // Without a Slot or lines only one line can be played.
        if (slot == null || slot.lines.Count == 0)
        {
            return 1;
        }
        return slot.lines.Count;
    }
}
