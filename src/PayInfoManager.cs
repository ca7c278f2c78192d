/*
 * The pay table: InitPayInfo writes one line per symbol set of the slot (its symbol name and
 * its non-zero pays, scatter pays noted as times the total bet) into PayText.
 * It is closed by its ButtonCloseMiniGameScript button.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class PayInfoManager : MonoBehaviour
{
    public Text PayText;

    public void InitPayInfo()
    {
        GameObject slotManager = GameObject.FindGameObjectWithTag("SlotManager");
        Slot slot = slotManager != null ? slotManager.GetComponent<Slot>() : null;
        if (slot == null || slot.symbolSets == null || PayText == null)
        {
            return;
        }

        StringBuilder lines = new StringBuilder();
        foreach (SetsWrapper set in slot.symbolSets)
        {
            if (set.symbolPrefab == null)
            {
                continue;
            }
            StringBuilder line = new StringBuilder(set.symbolPrefab.name);
            for (int count = set.pays.Length; count >= 1; count--)
            {
                if (set.pays[count - 1] != 0)
                {
                    line.Append("  " + count + "x " + set.pays[count - 1]);
                }
            }
            if (set.typeofSet == SetsType.scatter)
            {
                line.Append("  (x TOTAL BET)");
            }
            if (lines.Length > 0)
            {
                lines.Append('\n');
            }
            lines.Append(line);
        }
        PayText.text = lines.ToString();
    }
}
