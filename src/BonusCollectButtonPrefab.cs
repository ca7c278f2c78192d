/*
 * On mouse release, passes the press to a BonusFailedScript on the parent object, if one exists.
 */
using UnityEngine;

public class BonusCollectButtonPrefab : MonoBehaviour {

    void OnMouseUp()
    {
        BonusFailedScript BonusFail = transform.parent.gameObject.GetComponent<BonusFailedScript>();
        if (BonusFail != null)
            BonusFail.ButtonPressed();
    }
}
