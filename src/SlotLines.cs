/*
 * The paylines drawn over the reels: one LineRenderer per line of the slot under a container
 * object, all hidden but the one of the win on display.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlotLines : MonoBehaviour
{
    public GameObject lineContainer;
    public List<LineRenderer> lineRenderers = new List<LineRenderer>();

    void Awake()
    {
        if (lineContainer == null)
        {
            createPaylines();
        }
    }

    public void createPaylines()
    {
        lineRenderers.Clear();
        lineContainer = new GameObject("Paylines");
        lineContainer.transform.SetParent(transform);

        Slot slot = GetComponent<Slot>();
        int count = (slot != null) ? slot.lines.Count : 0;
        for (int i = 0; i < count; i++)
        {
            GameObject line = new GameObject("Line " + (i + 1));
            line.transform.SetParent(lineContainer.transform);
            LineRenderer lineRenderer = line.AddComponent<LineRenderer>();
            lineRenderer.enabled = false;
            lineRenderers.Add(lineRenderer);
        }
    }

    public void hideLines()
    {
        foreach (LineRenderer lineRenderer in lineRenderers)
        {
            if (lineRenderer != null)
            {
                lineRenderer.enabled = false;
            }
        }
    }

    // n is a line index; -1 (a scatter win) shows none.
    public void displayOneLine(int n)
    {
        hideLines();
        if (n >= 0 && n < lineRenderers.Count && lineRenderers[n] != null)
        {
            lineRenderers[n].enabled = true;
        }
    }
}
