// Placeholder prefabs of the mini games, built as the editor would: the pay table, the double-up
// card game and the frame shown when the free games end.
using UnityEngine;
using UnityEngine.UI;

public static class MiniGamePrefabs
{
    // Root "PayTable" (PayInfoManager): "Title" and "PayText" (Text), "CloseButton".
    public static GameObject PayTable()
    {
        // Every child is attached before the root is passed to EngineHost.Prefab, and the value
        // Prefab returns is what each builder hands back.
        GameObject root = new GameObject("PayTable");
        PayInfoManager pay = root.AddComponent<PayInfoManager>();
        AddText(root, "Title", "PAY TABLE  (x BET PER LINE)", 0f, 300f);
        // PayText starts empty and is stored on PayInfoManager; the title is fixed text and no
        // field refers to it.
        pay.PayText = AddText(root, "PayText", "", 0f, 0f);
        AddCloseButton(root);
        return EngineHost.Prefab(root);
    }

    // Root "DoubleUp" (MiniGame2xMultipleScript): "BonusText", "CardsText", "ResultText" (Text),
    // "Card1".."Card5" (CardScript, shirt prefab "CardShirt"), "CloseButton".
    public static GameObject DoubleUp()
    {
        GameObject root = new GameObject("DoubleUp");
        MiniGame2xMultipleScript game = root.AddComponent<MiniGame2xMultipleScript>();
        game.BonusText = AddText(root, "BonusText", "", 0f, 200f);
        game.CardsText = AddText(root, "CardsText", "", 0f, -150f);
        game.ResultText = AddText(root, "ResultText", "", 0f, -200f);

        // One shirt object serves all five cards through CardShirtPrefab.
        GameObject shirt = new GameObject("CardShirt");
        shirt.AddComponent<SpriteRenderer>();
        EngineHost.Prefab(shirt);
        for (int i = 1; i <= 5; i++)
        {
            GameObject card = new GameObject("Card" + i);
            card.transform.SetParent(root.transform);
            // Cards are 150 apart starting at x = -300, so Card1..Card5 sit at -300, -150, 0, 150
            // and 300. Their child order is the 1-based numbering used by the card command and the
            // screen.
            card.transform.localPosition = new Vector3(-300f + 150f * (i - 1), 0f, 0f);
            card.AddComponent<SpriteRenderer>();
            card.AddComponent<CardScript>().CardShirtPrefab = shirt;
        }
        AddCloseButton(root);
        return EngineHost.Prefab(root);
    }

    // Root "MenuFreeGame" (SpriteRenderer, MenuFreeGameScript): "EndGameText" (TextMesh).
    public static GameObject FreeGameEnd()
    {
        GameObject root = new GameObject("MenuFreeGame");
        root.AddComponent<SpriteRenderer>();
        MenuFreeGameScript menu = root.AddComponent<MenuFreeGameScript>();
        // The child gets a MeshRenderer beside its TextMesh, as Scenes.TextMeshChild also does.
        GameObject text = new GameObject("EndGameText");
        text.transform.SetParent(root.transform);
        text.AddComponent<MeshRenderer>();
        menu.EndGameText = text.AddComponent<TextMesh>();
        return EngineHost.Prefab(root);
    }

    static Text AddText(GameObject parent, string name, string value, float x, float y)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        Text text = child.AddComponent<Text>();
        text.text = value;
        // The position is set through the RectTransform of the Text just added, relative to its
        // anchor.
        text.rectTransform.anchoredPosition = new Vector2(x, y);
        return text;
    }

    /// <summary>
    /// No onClick listener is attached; Commands.Close checks this object and calls
    /// ButtonCloseMiniGameScript.ButtonPressed itself.
    /// </summary>
    static void AddCloseButton(GameObject parent)
    {
        GameObject button = new GameObject("CloseButton");
        button.transform.SetParent(parent.transform);
        button.AddComponent<Image>();
        button.AddComponent<Button>();
        button.AddComponent<ButtonCloseMiniGameScript>();
    }
}
