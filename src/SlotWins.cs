/*
 * Plays a spin's wins: each win is displayed showWinTime after the previous one, a cycle event
 * follows each pass, and passes repeat until the wins are paused or the next spin starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlotWins : MonoBehaviour
{
    public float showWinTime = 1f;

    List<SlotWinData> wins = new List<SlotWinData>();
    PlayingWinsState state = PlayingWinsState.suspended;
    PlayingWinsState resumeState = PlayingWinsState.suspended;
    bool active = false;
    bool paused = false;
    int index = 0;
    int passes = 0;
    float timer = 0f;
    int run = 0; // changes when the wins are started or stopped

    public void pauseWins()
    {
        if (!paused)
        {
            paused = true;
            resumeState = state;
            state = PlayingWinsState.suspended;
        }
    }

    public void resumeWins()
    {
        if (paused)
        {
            paused = false;
            state = resumeState;
        }
    }

    // Starts the display cycle of a spin's wins: the first win on the next frame.
    public void startWins(List<SlotWinData> spinWins)
    {
        stopWins();
        if (spinWins.Count == 0)
        {
            return;
        }
        wins = new List<SlotWinData>(spinWins);
        active = true;
        index = 0;
        passes = 0;
        SetState(PlayingWinsState.starting);
    }

    // Ends the cycle; a pause ends with it.
    public void stopWins()
    {
        run++;
        active = false;
        paused = false;
        wins.Clear();
        state = PlayingWinsState.suspended;
    }

    void SetState(PlayingWinsState newState)
    {
        if (paused)
        {
            resumeState = newState;
        }
        else
        {
            state = newState;
        }
    }

    void Update()
    {
        if (!active || paused)
        {
            return;
        }
        if (state == PlayingWinsState.starting)
        {
            // Display wins[index] now.
            Display();
            return;
        }
        if (state != PlayingWinsState.between)
        {
            return;
        }
        timer -= Time.deltaTime;
        if (timer > 0f)
        {
            return;
        }

        index++;
        if (index >= wins.Count)
        {
            index = 0;
            passes++;
            int myRun = run;
            Slot.RaiseWinDisplayedCycle(passes);
            if (myRun != run || !active)
            {
                return;
            }
            if (paused)
            {
                resumeState = PlayingWinsState.starting;
                return;
            }
        }
        Display();
    }

    void Display()
    {
        int myRun = run;
        SetState(PlayingWinsState.playing);
        Slot.RaiseLineWinDisplayed(wins[index], passes == 0);
        if (myRun != run || !active)
        {
            return;
        }
        // Read after the event: its handler may change showWinTime.
        timer = showWinTime;
        SetState(PlayingWinsState.between);
    }
}
