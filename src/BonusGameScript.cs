/*
 * Runs a pick-a-cell bonus round. RunBonusGame resets the counters, builds a 4x4 grid of cells and
 * slides it into view, unblocking presses when the slide ends. Each press on an unopened cell
 * draws one of four girls at random and counts it, and the first girl revealed three times ends
 * the round. EndBonusGame then pays that girl's multiple of the current total bet, shows the win
 * frame and returns control through SlotManagerScript.BonusGameCompleted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class BonusGameScript : MonoBehaviour
{
    public GameObject OneCellPrefab = null;
    /// <summary>
    /// Scratch reference reused for every instantiated cell and opened-cell animation; it only ever
    /// holds the latest one.
    /// </summary>
    public GameObject OneCellInstance = null;
    public GameObject SpawnCellRoot = null;

    public GameObject Girl_1_Object = null;
    public GameObject Girl_2_Object = null;
    public GameObject Girl_3_Object = null;
    public GameObject Girl_4_Object = null;

    public GameObject AnimGirl_1_refab;
    public GameObject AnimGirl_2_refab;
    public GameObject AnimGirl_3_refab;
    public GameObject AnimGirl_4_refab;

    public GameObject AnimCurrentGirl_1_refab;
    public GameObject AnimCurrentGirl_2_refab;
    public GameObject AnimCurrentGirl_3_refab;
    public GameObject AnimCurrentGirl_4_refab;

    public GameObject AnimWinGirl_1_refab;
    public GameObject AnimWinGirl_2_refab;
    public GameObject AnimWinGirl_3_refab;
    public GameObject AnimWinGirl_4_refab;

    /// <summary>
    /// Times each girl has been revealed this round; the first count to reach 3 ends the round.
    /// </summary>
    public int CountOpenCellGirl1 = 0;
    public int CountOpenCellGirl2 = 0;
    public int CountOpenCellGirl3 = 0;
    public int CountOpenCellGirl4 = 0;
    public bool BonusGameEnded = false;
    public int TotalWinScores = 0;

    public AudioClip SoundEndBonusGame = null;
    public AudioClip SoundShowedCells = null;
    public AudioClip SoundClickCell = null; 
    public AudioClip SoundOpenCell = null;

    public GameObject FrameWinPrefab = null;
    public GameObject FrameInstance = null;

    /// <summary>
    /// True while the grid slides in; presses are ignored until StartBonusAnim clears it.
    /// </summary>
    public bool IsBlockedPress;

    GameObject SlotManager;
    SlotManagerScript SlotScript;


    /// <summary>
    /// The previous draw, used to re-roll a repeated result once; -1 means no draw yet.
    /// </summary>
    int PrevRandIndex = -1;

    // Вызывается при запуске бонуса
    public void RunBonusGame()
    {
        // SlotScript is later used without null checks for sounds, the bet and completion. An
        // object tagged SlotManager that carries SlotManagerScript must therefore exist.
        SlotManager = GameObject.FindGameObjectWithTag("SlotManager");
        if (SlotManager != null)
        {
            SlotScript = SlotManager.GetComponent<SlotManagerScript>();
        }

        IsBlockedPress = true;


        FrameInstance = null;
        TotalWinScores = 0;
        CountOpenCellGirl1 = 0;
        CountOpenCellGirl2 = 0;
        CountOpenCellGirl3 = 0;
        CountOpenCellGirl4 = 0;
        BonusGameEnded = false;
        PrevRandIndex = -1;
        
        // The grid root starts 5.5 units up, and StartBonusAnim tweens it down to 0.
        SpawnCellRoot.transform.localPosition = new Vector3(0.0f, 5.50f, 0.0f);
        CreateOneCells();
        StartCoroutine(StartBonusAnim());
    }

    // Создание игровых полей
    void CreateOneCells()
    {
        for (int i = 0; i < 4; ++i)
        {
            for (int j = 0; j < 4; ++j)
            {
                OneCellInstance = Instantiate(OneCellPrefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f))) as GameObject;
                OneCellInstance.transform.SetParent(SpawnCellRoot.transform);
                // Centers the grid on the root with 1.15-unit spacing: index 0 lands at -1.725 and
                // index 3 at 1.725 on each axis.
                OneCellInstance.transform.localPosition = new Vector3((i - 1.5f) * 1.15f, (j - 1.5f) * 1.15f, 0.0f);
                OneCellInstance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                
                BonusOneCellScript OneCellScript = OneCellInstance.GetComponent<BonusOneCellScript>();
                OneCellScript.InitData(this);
            }
        }
    }

    // Обработка нажатия на игровую кнопку
    public void OneCellPressed(BonusOneCellScript OneCellScript)
    {
        if (BonusGameEnded)
        {
            return;
        }

        if (IsBlockedPress)
            return;

        if (!OneCellScript.IsOpened)
        {
            OneCellScript.IsOpened = true;
            // Random.Range with ints excludes the upper bound, giving 0 to 4. Girl 2 owns two of
            // the five values, so before the re-roll it is twice as likely as each other girl.
            int RandIndex = Random.Range(0, 5);
            // A repeat of the previous draw is re-rolled once, which lowers but does not stop
            // back-to-back repeats.
            if (PrevRandIndex == RandIndex)
               RandIndex = Random.Range(0, 5);
            PrevRandIndex = RandIndex;

            if (RandIndex == 0)
            {

                OneCellInstance = Instantiate(AnimGirl_1_refab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f))) as GameObject;
                IncOpenIndexCell(1);
            }
            else if (RandIndex == 1 || RandIndex == 2)
            {
                OneCellInstance = Instantiate(AnimGirl_2_refab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f))) as GameObject;
                IncOpenIndexCell(2);
            }
            else if (RandIndex == 3)
            {
                OneCellInstance = Instantiate(AnimGirl_3_refab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f))) as GameObject;
                IncOpenIndexCell(3);
            }
            else
            {
                OneCellInstance = Instantiate(AnimGirl_4_refab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f))) as GameObject;
                IncOpenIndexCell(4);
            }

            OneCellInstance.transform.SetParent(OneCellScript.gameObject.transform);
            OneCellInstance.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            OneCellInstance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
    }

    // Инкрементит количество
    void IncOpenIndexCell(int OpenIndexCell)
    {
        // The click sound plays now, and the opening sound follows 0.35 s later.
        SlotScript.PlayAudioClipShot(SoundClickCell);
        StartCoroutine(PlaySoundOpeningCell());
        if (OpenIndexCell == 1)
            CountOpenCellGirl1 += 1;
        if (OpenIndexCell == 2)
            CountOpenCellGirl2 += 1;	
        if (OpenIndexCell == 3)
            CountOpenCellGirl3 += 1;
        if (OpenIndexCell == 4)
            CountOpenCellGirl4 += 1;

        // Only one count rises per press, and presses stop once the round ends, so exactly one
        // branch below runs. Eight opens can pass without a win (two per girl), so the ninth
        // always ends the round and 16 cells are enough.
        if (CountOpenCellGirl1 >= 3 || CountOpenCellGirl2 >= 3 || CountOpenCellGirl3 >= 3 || CountOpenCellGirl4 >= 3)
        {
            BonusGameEnded = true;
            if (CountOpenCellGirl1 >= 3)
            {
                CreateAnimGirl(Girl_1_Object, AnimWinGirl_1_refab); 
                // The multiples are 30 for girl 1, 15 for girl 2, 25 for girl 3 and 20 for girl 4,
                // each times the total bet.
                StartCoroutine(EndBonusGame(2.0f, 30));
            }
            if (CountOpenCellGirl2 >= 3)
            {
                CreateAnimGirl(Girl_2_Object, AnimWinGirl_2_refab);
                StartCoroutine(EndBonusGame(2.0f, 15));
            }
            if (CountOpenCellGirl3 >= 3)
            {
                CreateAnimGirl(Girl_3_Object, AnimWinGirl_3_refab);
                StartCoroutine(EndBonusGame(2.0f, 25)); 
            }
            if (CountOpenCellGirl4 >= 3)
            {
                CreateAnimGirl(Girl_4_Object, AnimWinGirl_4_refab);
                StartCoroutine(EndBonusGame(2.0f, 20));
            }
        }
    }

    // Звуки открытия ячейки
    IEnumerator PlaySoundOpeningCell()
    {
        yield return new WaitForSeconds(0.35f);
        SlotScript.PlayAudioClipShot(SoundOpenCell);
    }

    // Конец бонусной игры
    IEnumerator EndBonusGame(float Delay, int Multiple)
    {
        // Every caller passes a 2-second delay before the result frame appears.
        yield return new WaitForSeconds(Delay);

        SlotScript.StopSoundBackgroundBonusGame();

        SlotScript.PlayAudioClipShot(SoundEndBonusGame);
        FrameInstance = Instantiate(FrameWinPrefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f))) as GameObject;
        FrameInstance.transform.SetParent(gameObject.transform);
        FrameInstance.transform.localPosition = new Vector2(0.0f, 0.0f);
        FrameInstance.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);


        // For example, girl 2 (multiple 15) at a total bet of 10 pays 150.
        TotalWinScores = Multiple * SlotScript.slot.refs.credits.totalBet();
        FrameInstance.GetComponent<BonusWinScript>().SetTexts(Multiple, SlotScript.slot.refs.credits.totalBet(), TotalWinScores);

        yield return new WaitForSeconds(4.0f);

        // Background music is restarted only if it is not already playing.
        if (!SlotScript.SoundBackground.isPlaying)
            SlotScript.PlaySoundBackground();

        SlotScript.BonusGameCompleted();
    }

    public IEnumerator StartBonusAnim()
    {
        SlotScript.PlayAudioClipShot(SoundShowedCells);
        SpawnCellRoot.transform.DOLocalMoveY(0.0f, 1.25f);

        yield return new WaitForSeconds(1.25f);
        // Presses open as soon as the 1.25 s slide finishes, and the idle girl animations appear
        // another 1.25 s later.
        IsBlockedPress = false;

        yield return new WaitForSeconds(1.25f);
        CreateAnimGirl(Girl_1_Object, AnimCurrentGirl_1_refab);
        CreateAnimGirl(Girl_2_Object, AnimCurrentGirl_2_refab);
        CreateAnimGirl(Girl_3_Object, AnimCurrentGirl_3_refab);
        CreateAnimGirl(Girl_4_Object, AnimCurrentGirl_4_refab);


    }


    void CreateAnimGirl(GameObject ParentObject, GameObject AnimPrefab)
    {
        FrameInstance = Instantiate(AnimPrefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f))) as GameObject;
        FrameInstance.transform.SetParent(ParentObject.transform);
        FrameInstance.transform.localPosition = new Vector3(0.02f, -0.08f, 0.0f);
        FrameInstance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }
}
