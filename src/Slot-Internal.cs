/*
 * Declares shared slot data: the component bundle, machine and win-playback states, and a spin's
 * won totals.
 */
using UnityEngine;
using System.Xml.Serialization;

public struct SlotComponents
{
	public SlotCredits credits;
	public SlotWins wins;
	public SlotCompute compute;
	public SlotLines lines;
}

public enum SlotState
{
	ready,
	spinning,
	snapping,
	playingwins,
	dirty,
}

enum PlayingWinsState
{
	starting,
	playing,
	between,
	suspended,
}

public struct SlotWinSpin
{
	public int totalWon;
	public int totalWonAdjusted;
}
