/*
 * Plain data of the slot engine: a symbol set, a line (ways) over the reels, a computed win and a
 * scatter count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// One symbol set; its index in Slot.symbolSets is the set index.
[Serializable]
public class SetsWrapper
{
    public GameObject symbolPrefab;
    public SetsType typeofSet = SetsType.normal;
    public int[] pays = new int[5];
    public int frequency = 1;
}

// Row of each reel (2..4 are in view) that the line passes through.
[Serializable]
public class LinesWrapper
{
    public List<int> positions = new List<int>();
}

public class SlotWinData
{
    public List<GameObject> symbols = new List<GameObject>();
    public int paid;
    public int lineNumber; // -1 for a scatter win
    public int setIndex;
}

public class SlotScatterHitData
{
    public int setIndex;
    public int hits;
}
