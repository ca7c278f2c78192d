/*
 * A card carrying Weight and SubWeight values that can be covered by an instantiated shirt prefab.
 * It reports presses to the MiniGame2xMultipleScript on its parent.
 */
using UnityEngine;

public class CardScript : MonoBehaviour
{
    public int Weight;
    public int SubWeight;
    public GameObject CardShirtPrefab = null;
    public GameObject CardShirtInstance = null;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void ShowShirt()
    {
        // The shirt becomes a child of the card, centered on it at unit scale.
        CardShirtInstance = Instantiate(CardShirtPrefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f))) as GameObject;
        CardShirtInstance.transform.SetParent(gameObject.transform);
        CardShirtInstance.transform.localPosition = new Vector2(0.0f, 0.0f);
        CardShirtInstance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f); 
    }

    public void HideShirt()
    {
        // Does nothing when no shirt is shown, and clears the reference so a later ShowShirt
        // starts fresh.
        if (CardShirtInstance != null)
        {
            DestroyObject(CardShirtInstance);
            CardShirtInstance = null;
        }
    }

    public void CardPressed()
    {
        // Silently ignored when the parent has no MiniGame2xMultipleScript.
        MiniGame2xMultipleScript GameMiniGame = transform.parent.gameObject.GetComponent<MiniGame2xMultipleScript>();
        if (GameMiniGame != null)
            GameMiniGame.CardPressed(gameObject);
    }
}
