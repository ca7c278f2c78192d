/*
 * Serializable record for one ad entry with priority, place, block and sync flag.
 */
using UnityEngine;

[System.Serializable()]
public class AdsStoreAdsRec
{
    public string Name;

    public int Priority;

    public string Place;
    public string BlockName;

    public bool IsSync;
}
