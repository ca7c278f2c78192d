/*
 * Shows the end-of-bonus congratulation text with the win amount. It lifts the text and Collect
 * button to sorting order 142 so they draw in front.
 */
using UnityEngine;

public class BonusFailedScript : MonoBehaviour
{

    public GameObject Text;
    public GameObject CollectButton;

    public void SetText(int WinScores)
    {
        CollectButton.GetComponent<Renderer>().sortingOrder = 142;
        Text.GetComponent<Renderer>().sortingOrder = 142;
        Text.GetComponent<TextMesh>().text = "CONGRATULATIONS!\nYOU WON " + WinScores.ToString();
    }


    // Обработка нажатия кнопки Collect
    public void ButtonPressed()
    {
    }
}
