/*
 * Fills the bonus result frame with the multiple, total bet and total win. It skips any unassigned
 * text object and lifts each one to sorting order 142 so it draws in front.
 */
using UnityEngine;

public class BonusWinScript : MonoBehaviour {

    public GameObject MultipleText;
    public GameObject TotalBetText;
    public GameObject TotalWinText;

    /// <summary>
    /// TotalWin arrives already computed as Multiple × TotalBet; no arithmetic happens here.
    /// </summary>
    public void SetTexts(int Multiple, int TotalBet, int TotalWin)
    {
        if (MultipleText != null)
        {
            MultipleText.GetComponent<Renderer>().sortingOrder = 142;
            MultipleText.GetComponent<TextMesh>().text = Multiple.ToString();
        }

        if (TotalBetText != null)
        {
            TotalBetText.GetComponent<Renderer>().sortingOrder = 142;
            TotalBetText.GetComponent<TextMesh>().text = TotalBet.ToString();
        }

        if (TotalWinText != null)
        {
            TotalWinText.GetComponent<Renderer>().sortingOrder = 142;
            TotalWinText.GetComponent<TextMesh>().text = TotalWin.ToString();
        }
    }
}
