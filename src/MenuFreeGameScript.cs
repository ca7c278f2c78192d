/*
 * The frame shown when the free games end: SetTextEndGame writes the feature win and the number
 * of free games played into EndGameText, drawn in front of the frame.
 */
using UnityEngine;

public class MenuFreeGameScript : MonoBehaviour
{
    public TextMesh EndGameText;

    public void SetTextEndGame(int FeatureWin, int GamesPlayed)
    {
        if (EndGameText == null)
        {
            return;
        }
        EndGameText.text = "FEATURE WIN " + FeatureWin + "\nFREE GAMES PLAYED " + GamesPlayed;
        Renderer frame = GetComponent<Renderer>();
        Renderer text = EndGameText.GetComponent<Renderer>();
        if (frame != null && text != null)
        {
            text.sortingOrder = frame.sortingOrder + 1;
        }
    }
}
