/*
 * A symbol on a reel: its win animations and sounds, whether it is wild or scatter, and the set it
 * was drawn from.
 */
using UnityEngine;

public class SlotSymbol : MonoBehaviour
{
    public int MinSymbolForLongAnim = 5;
    public GameObject AnimSymbolPrefab;
    public GameObject AnimLongSymbolPrefab;
    public bool IsWildSymbol = false;
    public bool IsScatterSymbol = false;
    public AudioClip SoundWin1;
    public AudioClip SoundWin2;
    public AudioClip SoundWin3;
    public AudioClip SoundWin4;
    public AudioClip SoundWin5;
    public GameObject BackFrame;

    [HideInInspector]
    public int setIndex = -1;
}
