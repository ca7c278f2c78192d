/*
 * Grid cell that forwards mouse release to the BonusGameScript set by InitData, which must run
 * first.
 */
using UnityEngine;

public class BonusOneCellScript : MonoBehaviour
{
    BonusGameScript BonusGameController;
    public int WinIndex = 0;
    public bool IsOpened = false;

    public void InitData(BonusGameScript BonusGame)
    {
        BonusGameController = BonusGame;
        IsOpened = false;
    }

    void OnMouseUp()
    {
        BonusGameController.OneCellPressed(this);
    }
}
