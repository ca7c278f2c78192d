/*
 * Only stores an AnimLength value, defaulting to 0, with no behaviour attached.
 */
using UnityEngine;

public class AnimLengthScript : MonoBehaviour
{

    public float AnimLength = 0;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
