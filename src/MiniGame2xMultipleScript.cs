/*
 * The double-up card game. InitGame deals its child cards: the first is open, the others lie face
 * down. Picking one of them ends the round: a higher card doubles Bonus, a lower one loses it, an
 * equal one keeps it. Closing the game (HideCurrentMiniGame) pays Bonus into the credits.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiniGame2xMultipleScript : MonoBehaviour
{
    public int Bonus;
    public Text BonusText;
    public Text CardsText;
    public Text ResultText;

    CardScript[] Cards = new CardScript[0];
    bool RoundOver = true;

    static readonly string[] Ranks = { "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A" };
    static readonly string[] Suits = { "♠", "♥", "♦", "♣" };

    public void InitGame(int win)
    {
        Bonus = win;
        RoundOver = false;
        Cards = GetComponentsInChildren<CardScript>();
        // Five different cards of one deck: Weight 2..14 (ace high), SubWeight the suit.
        List<int> dealt = new List<int>();
        for (int i = 0; i < Cards.Length; i++)
        {
            int card;
            do
            {
                card = Random.Range(0, 52);
            }
            while (dealt.Contains(card));
            dealt.Add(card);
            Cards[i].Weight = card % 13 + 2;
            Cards[i].SubWeight = card / 13;
            Cards[i].HideShirt();
            if (i > 0)
            {
                Cards[i].ShowShirt();
            }
        }
        PlayCardSound();
        ShowTexts("PICK A HIGHER CARD");
    }

    public void CardPressed(GameObject card)
    {
        CardScript picked = card != null ? card.GetComponent<CardScript>() : null;
        if (RoundOver || Cards.Length == 0 || picked == null || picked.CardShirtInstance == null)
        {
            return;
        }
        RoundOver = true;
        picked.HideShirt();
        PlayCardSound();
        int open = Cards[0].Weight;
        if (picked.Weight > open)
        {
            Bonus *= 2;
            ShowTexts("HIGHER: BONUS DOUBLED");
        }
        else if (picked.Weight < open)
        {
            Bonus = 0;
            ShowTexts("LOWER: BONUS LOST");
        }
        else
        {
            ShowTexts("EQUAL: BONUS KEPT");
        }
    }

    void ShowTexts(string result)
    {
        if (BonusText != null)
        {
            BonusText.text = "BONUS " + Bonus;
        }
        if (CardsText != null)
        {
            List<string> faces = new List<string>();
            foreach (CardScript card in Cards)
            {
                faces.Add(card.CardShirtInstance != null ? "??" : Ranks[card.Weight - 2] + Suits[card.SubWeight]);
            }
            CardsText.text = string.Join("  ", faces);
        }
        if (ResultText != null)
        {
            ResultText.text = result;
        }
    }

    void PlayCardSound()
    {
        GameObject slotManager = GameObject.FindGameObjectWithTag("SlotManager");
        SlotManagerScript script = slotManager != null ? slotManager.GetComponent<SlotManagerScript>() : null;
        if (script != null)
        {
            script.PlayAudioClipShot(script.SoundCardMove);
        }
    }
}
