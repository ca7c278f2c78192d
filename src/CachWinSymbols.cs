/*
 * Plain data pair linking a parent object to an animation prefab.
 */
using UnityEngine;

public class CachWinSymbols
{
    public GameObject Parent = null;
    public GameObject AnimationPrefab = null;



}
