/*
 * The slot engine of the game scene: adds Slot and its parts to the SlotManager object and fills the
 * ten symbol sets with placeholder symbol prefabs (set 8 the wild, set 9 the free-games scatter).
 */
using UnityEngine;

public static class SlotPrefabs
{
    // name, frequency, pays for 1..5 of a kind (scatter: × total bet, others: × bet per line)
    static readonly (string name, int frequency, int[] pays)[] Sets =
    {
        ("NINE", 14, new[] { 0, 0, 20, 50, 125 }),
        ("TEN", 14, new[] { 0, 0, 20, 50, 125 }),
        ("JACK", 12, new[] { 0, 0, 30, 75, 200 }),
        ("QUEEN", 12, new[] { 0, 0, 30, 75, 200 }),
        ("KING", 10, new[] { 0, 0, 40, 100, 300 }),
        ("ACE", 10, new[] { 0, 0, 40, 100, 300 }),
        ("STAR", 8, new[] { 0, 0, 60, 150, 500 }),
        ("BELL", 8, new[] { 0, 0, 60, 150, 500 }),
        ("WILD", 7, new[] { 0, 0, 100, 250, 1000 }),
        ("SCATTER", 6, new[] { 0, 0, 2, 5, 20 }),
    };

    public const int WildSet = 8;
    public const int ScatterSet = 9;

    // Call before SlotManagerScript is added (its Start uses slot.refs).
    public static void AddSlotEngine(GameObject slotManager)
    {
        slotManager.AddComponent<SlotCredits>();
        slotManager.AddComponent<SlotWins>();
        slotManager.AddComponent<SlotCompute>();
        slotManager.AddComponent<SlotLines>();
        Slot slot = slotManager.AddComponent<Slot>();

        slot.symbolSets.Clear();
        for (int i = 0; i < Sets.Length; i++)
        {
            SetsWrapper set = new SetsWrapper();
            set.symbolPrefab = SymbolPrefab(Sets[i].name, i == WildSet, i == ScatterSet);
            set.typeofSet = (i == ScatterSet) ? SetsType.scatter : SetsType.normal;
            set.pays = (int[])Sets[i].pays.Clone();
            set.frequency = Sets[i].frequency;
            slot.symbolSets.Add(set);
        }
    }

    static GameObject SymbolPrefab(string name, bool wild, bool scatter)
    {
        GameObject symbol = new GameObject(name);
        symbol.AddComponent<SpriteRenderer>();
        SlotSymbol slotSymbol = symbol.AddComponent<SlotSymbol>();
        slotSymbol.IsWildSymbol = wild;
        slotSymbol.IsScatterSymbol = scatter;
        slotSymbol.MinSymbolForLongAnim = 5;
        slotSymbol.AnimSymbolPrefab = AnimPrefab(name + "_anim");
        slotSymbol.AnimLongSymbolPrefab = AnimPrefab(name + "_animlong");
        slotSymbol.SoundWin1 = new AudioClip(name + "_win1");
        slotSymbol.SoundWin2 = new AudioClip(name + "_win2");
        slotSymbol.SoundWin3 = new AudioClip(name + "_win3");
        slotSymbol.SoundWin4 = new AudioClip(name + "_win4");
        slotSymbol.SoundWin5 = new AudioClip(name + "_win5");
        return EngineHost.Prefab(symbol);
    }

    static GameObject AnimPrefab(string name)
    {
        GameObject anim = new GameObject(name);
        anim.AddComponent<SpriteRenderer>();
        return EngineHost.Prefab(anim);
    }
}
