/*
 * Holds the state of one mini-game button: its display objects and bonus label, a random value
 * range, pressed and winning flags, a bonus amount and a red or black card colour. It has no
 * behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonMiniGame : MonoBehaviour
{
    public enum EnumTypeCard
    {
        etcNone,
        etcRed,
        etcBlack
    }

    public GameObject Button = null;
    public GameObject EmptyImage = null;
    public GameObject WinImage = null;
    public GameObject WinImagePrefab = null;

    public Text BonusLabel = null;

    public int RandMinValue = 0;
    public int RandMaxValue = 0;
    public bool WasPressed = false;
    public bool IsWinning = false;
    public int Bonus = 0;

    public EnumTypeCard TypeCard = EnumTypeCard.etcNone;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }


}
