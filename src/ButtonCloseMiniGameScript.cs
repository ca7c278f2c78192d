/*
 * ButtonPressed asks the SlotManagerScript on the object tagged SlotManager to hide the current
 * mini game. A missing tagged object is logged, and a missing component is silently ignored.
 */
using UnityEngine;

public class ButtonCloseMiniGameScript : MonoBehaviour {


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ButtonPressed()
    {
        GameObject SlotManager = GameObject.FindGameObjectWithTag("SlotManager");
        if (SlotManager != null)
        {
            SlotManagerScript SlotScript = SlotManager.GetComponent<SlotManagerScript>();
            if (SlotScript != null)
            {
                SlotScript.HideCurrentMiniGame();
            }
        }
        else
            Debug.Log("Slot manager not found by tag 'SlotManager'!!!");
    }

}
