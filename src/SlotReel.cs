/*
 * One reel: symbols[i] is the symbol object at row i (rows 2..4 are in view).
 */
using System.Collections.Generic;
using UnityEngine;

public class SlotReel : MonoBehaviour
{
    public List<GameObject> symbols = new List<GameObject>();
    public bool spinning = false;
}
