/*
 * Runs a slot-machine screen in Unity whose paylines are built for five reels. Button presses
 * become bets and spins on a sibling Slot component, and the Slot's static events are used to
 * total wins and draw win frames and animations. At the end of each turn it decides whether to
 * open a free-game round, run a bonus game or continue auto-spin. Credits, lines, bet per line,
 * the bonus spin counter and the mute flag persist through ObscuredPrefs. Shared flags such as
 * WinSymbolIndex, NeedStartFreeGame, NeedStartBonusGame, IsRunSlotTurnEnd, AutoSpinMode,
 * BonusGameRunning and ShowedMiniGame decide which buttons work at each stage. A turn runs
 * PressSpinButton, OnSpinBegin, the Slot events and then the SlotTurnEnd coroutine, which may
 * start coroutines that call PressSpinButton again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

/// <summary>
/// Needs a Slot component on the same GameObject. Start reads it, so Start must run before any
/// Press method is used.
/// </summary>
public class SlotManagerScript : MonoBehaviour
{

   /// <summary>
   /// Balance written into Credits on the first run, when no "notfirstrun" flag is stored yet.
   /// </summary>
   public ObscuredInt START_QTY_MONEY = 10000;

    /// <summary>
    /// Current balance. Bets are taken from it when a spin starts. Line wins go to LastWin first
    /// and only reach this field when collected.
    /// </summary>
    public ObscuredInt Credits;

    /// <summary>
    /// Winnings of the current spin not yet collected. The next spin, the menu button and the
    /// free-game and bonus transitions move it into Credits; the double-up game replaces it with
    /// its own outcome.
    /// </summary>
    public ObscuredInt LastWin;

    /// <summary>
    /// Spins counted toward the bonus game. PressSpinButton arms the bonus at 60 in the base game
    /// and resets the counter to 0. It is saved with the credits and set to 40 on first run, so the
    /// first bonus comes on the 20th spin.
    /// </summary>
    public int QtySpinBonusGame = 0;

    /// <summary>
    /// Free spins left. Each free spin decrements it, and AnimatedFreeGameSymbols ends the round
    /// once it is 0.
    /// </summary>
    public int CountFreeGame = 0;

    /// <summary>
    /// Free spins played in the current round, shown on the end-of-round menu.
    /// </summary>
    public int QtyFreeGamesPlayed = 0;

    /// <summary>
    /// Sum of the doubled line wins and double-up bonuses earned during the current free-game
    /// round.
    /// </summary>
    public int FeatureWin;

    /// <summary>
    /// -1 means the base game. StartFreeGame sets 1, and any value other than -1 marks free-game
    /// mode, in which wins are doubled, no bet is charged and bet controls stay disabled.
    /// </summary>
    public int WinSymbolIndex = -1;

    /// <summary>
    /// Set by OnScatterSymbolHit when three or more scatters land. SlotTurnEnd reads it to start or
    /// extend free games.
    /// </summary>
    bool NeedStartFreeGame;

    /// <summary>
    /// Set by PressSpinButton when the bonus counter reaches its limit. SlotTurnEnd then runs the
    /// bonus game instead of the normal turn end.
    /// </summary>
    bool NeedStartBonusGame;

    /// <summary>
    /// Lets SlotTurnEnd run at most once per spin. The no-win event and two branches of
    /// OnLineWinDisplayed can all start it. PressSpinButton clears it.
    /// </summary>
    bool IsRunSlotTurnEnd;

    /// <summary>
    /// Highest scatter count reported for the current spin. It chooses the scatter landing sound
    /// and the number of free games, and OnSpinBegin resets it.
    /// </summary>
    public int QtyScatterWin = 0;

    public int QtyBonusWin = 0;

    /// <summary>
    /// The pay-table or double-up overlay currently open. While it is non-null most Press methods
    /// return early; HideCurrentMiniGame clears it.
    /// </summary>
    public GameObject ShowedMiniGame;

    public GameObject PayTablePrefab;

    public GameObject MultipleGamePrefab;

    public GameObject SymbolInstantiate;

   /// <summary>
   /// One back-frame prefab per visible row, indexed by the row that CalcWinLineAndWinReel finds.
   /// </summary>
   public GameObject[] BackFramePoints;

   public  GameObject[] WinBoxPrefab;

   public GameObject[] WinFrameSmallPrefab;

   /// <summary>
   /// Scratch reference reused by the frame-creating methods and set back to null after each use,
   /// so it holds no object between calls.
   /// </summary>
   public GameObject WinFrameInstantiate;

   public GameObject WinFrameSmallInstantiate;

   public GameObject[] BackgroundFreeGameImage;

   /// <summary>
   /// Reel and visible-row index written by CalcWinLineAndWinReel, or -1 when the symbol was not
   /// found among the visible rows.
   /// </summary>
   public int WinReel = -1;

   public int WinLine = -1;

    public Image PanelFreeGame;

    public Image PanelFreeGameSec;

   public GameObject StartBonusGameDialog;

   public GameObject StartBonusGameDialogInstance;

    public GameObject Canvas;

    public Text CreditsText;

    public Text CountLinesText;

    public Text TotalBetText;

    public Text BetPerLineText;

    public Text CurrentStatusText;

    public Text LastWinText;

    public Text QtyFreeGameText;

    public Text SpinButtonText;

    public Button GetCreditsButton;

    public Button SpinButton;

    public Button StopButton;

    public Button LinePlusButton;

    public Button LineMinusButton;

    public Button BetPerLinePlusButton;

    public Button MaxBetButton;

    public Button BetPerLineMinusButton;

    public Button PayTableButton;

    public Button AutoSpinButton;

    public Button StopAutoSpinButton;

    public Button Multiply2XButton;

    public Button SoundOnButton;

    public Button SoundOffButton;

    /// <summary>
    /// One entry per winning symbol object in the current spin, holding the animation prefab to
    /// play. OnLineWinComputed fills it, OnLineWinDisplayed reads it and PressSpinButton clears it.
    /// </summary>
    public List<CachWinSymbols> CachWinAnimationList;

   /// <summary>
   /// Spawned symbol animations, per-line win boxes and back frames. ClearList destroys their
   /// contents whenever win visuals are removed.
   /// </summary>
   public List<GameObject> AnimationList;

   public List<GameObject> LineBackList;

   public List<GameObject> BackSymbolList;

    public AudioClip SoundButtonClick;

    public AudioClip SoundOneSpinCompleted;

    public AudioClip SoundMoney;

    public AudioClip SoundCardMove;

    public AudioClip SoundStartFreeGame;

    public AudioClip SoundEndFreeGame;

    public AudioClip SoundStartAutoGame;

    public AudioClip SoundStopAutoGame;

    public AudioClip ProcScatter1;

   public AudioClip ProcScatter2;

    public AudioClip ProcScatter3;

    public AudioClip ProcScatter4;

    public AudioClip ProcScatter5;

    /// <summary>
    /// Persisted in ObscuredPrefs. Every play helper checks it before starting a sound.
    /// </summary>
    public bool isSoundMute = false;

    /// <summary>
    /// These private sources are assigned in Start by matching AudioSource priority values, not
    /// through the Inspector.
    /// </summary>
    AudioSource SoundSpin;

    AudioSource SoundSymbolWin;

    public  AudioSource SoundBackground;

    AudioSource SoundBackgroundFreeGame;

    AudioSource SoundBackgroundFree2Game;

    AudioSource SoundClockTick;

    public AudioClip SoundStartBonusGame;

    /// <summary>
    /// While true, each turn end queues the next spin through PressSpinButtonCoroutine or a
    /// free-game coroutine. The spin click sound and the TAKE/double-up offer are skipped.
    /// </summary>
    bool AutoSpinMode = false;

    /// <summary>
    /// The first OnLineWinDisplayed of a spin sets it, so symbol animations and the win sound are
    /// created once rather than for every displayed line. OnLineWinComputed clears it.
    /// </summary>
    bool IsCreatedWinAnimation = false;

    /// <summary>
    /// Fetched with GetComponent in Start. Every bet, line and spin call goes through it.
    /// </summary>
    [HideInInspector]
   public Slot slot;

    public GameObject MenuFreeGamePrefab;

    /// <summary>
    /// End-of-round menu shown by AnimatedFreeGameSymbols. The next spin or the pay table slides it
    /// away through HideFreeGameMenu.
    /// </summary>
    public GameObject ShowedFreeGameMenu;

    /// <summary>
    /// Starting x of the free-game panels, captured on first show so HidePanelFreeGame can slide
    /// them back; 0 means not captured yet.
    /// </summary>
    float PanelFreeGameHidePosX = 0f;

    float PanelFreeGameHidePosXSec = 0f;

   public GameObject BonusGamePrefab;

   public GameObject BonusGameInstance;

    /// <summary>
    /// True while the bonus dialog and bonus game are up. Most Press methods return early until
    /// BonusGameCompleted clears it.
    /// </summary>
    bool BonusGameRunning = false;

    /// <summary>
    /// Keeps the cross-game banner to the first displayed win of a spin.
    /// </summary>
    bool CrossGameBannerShown = false;

    /// <summary>
    /// Win sounds gathered by OnLineWinComputed, in priority order: clipLevel1 from five-symbol
    /// wins, clipLevel2 from wild-symbol wins, clipLevel3 from the rest. OnLineWinDisplayed plays
    /// the first one that is set.
    /// </summary>
    AudioClip clipLevel1 = null;

    AudioClip clipLevel2 = null;

    AudioClip clipLevel3 = null;

    /// <summary>
    /// Resets all turn state, builds the paylines, binds the audio sources, then restores saved
    /// credits and settings. The order matters. slot is read before BuildLines uses it. BuildLines
    /// sets linesPlayed to the full line count, and LoadCredits then overwrites it with the saved
    /// value. The text setters run last so the labels show the restored numbers.
    /// </summary>
    void Start()
    {

        Credits = 0;
        LastWin = 0;
        FeatureWin = 0;
        ShowedMiniGame = null;
        AutoSpinMode = false;
        QtyScatterWin = 0;
        QtyBonusWin = 0;
        WinSymbolIndex = -1;
        NeedStartFreeGame = false;
        NeedStartBonusGame = false;
       IsRunSlotTurnEnd = false;
        WinReel = -1;
        WinLine = -1;
        QtyFreeGamesPlayed = 0;
        IsCreatedWinAnimation = false;
        BonusGameRunning = false;
        CrossGameBannerShown = false;
        BonusGameInstance = null;
        clipLevel1 = null;
        clipLevel2 = null;
        clipLevel3 = null;
        AnimationList = new List<GameObject>();
        LineBackList = new List<GameObject>();
        BackSymbolList = new List<GameObject>();
        CachWinAnimationList = new List<CachWinSymbols>();
        slot = GetComponent<Slot>();
        PanelFreeGameHidePosX = 0f;
        PanelFreeGameHidePosXSec = 0f;

        BuildLines();

        // Each AudioSource on this GameObject is told apart by its priority: 128 spin, 130 symbol
        // win, 131 free-game background, 132 clock tick, 133 background, 134 second free-game
        // background. A source with any other priority is ignored, and if two share one, the later
        // in the array is kept.
        AudioSource[] mysources = GetComponents<AudioSource>();
        foreach (AudioSource mysource in mysources)
        {
            if (mysource.priority == 128)
            {
                SoundSpin = mysource;
            }
            if (mysource.priority == 130)
            {
                SoundSymbolWin = mysource;
            }
            if (mysource.priority == 131)
            {
                SoundBackgroundFreeGame = mysource;
            }
            if (mysource.priority == 132)
            {
                SoundClockTick = mysource;
            }
            if (mysource.priority == 133)
            {
                SoundBackground = mysource;
            }
            if (mysource.priority == 134)
            {
                SoundBackgroundFree2Game = mysource;
            }

        }

        // The stop-auto button starts hidden; PressAutoSpinButton shows it.
        AnimationHideControl(StopAutoSpinButton);

        LoadCredits();

        SetCountLinesText();
        SetBetPerLineText();
        SetTotalBetText();
        SetCreditsText();
       SetStatusMultiply2XButton(false);
        CheckStatusSoundButtons();
        PlaySoundBackground();
    }

    void OnDestroy()
   {
   }

  /// <summary>
  /// Each text setter returns quietly when its label is not assigned, so any label may be left out
  /// of the scene.
  /// </summary>
  void SetCreditsText()
    {
        if (CreditsText == null)
        {
            return;
        }

        CreditsText.text = Credits.ToString();
   }

   void SetTotalBetText()
    {
        if (TotalBetText == null)
        {
            return;
        }

        TotalBetText.text = slot.refs.credits.totalBet().ToString();
    }

    void SetBetPerLineText()
    {
        if (BetPerLineText == null)
        {
            return;
        }

        BetPerLineText.text = slot.refs.credits.betPerLine.ToString();
    }

    void SetCountLinesText()
    {
        if (CountLinesText == null)
        {
            return;
        }

        CountLinesText.text = slot.refs.credits.linesPlayed.ToString();


    }

    void SetCurrentStatusText(string Value)
    {
        if (CurrentStatusText == null)
        {
            return;
        }
        CurrentStatusText.text = Value;
    }


    public void SetLastWinText()
    {
        if (LastWinText == null)
        {
            return;
        }

        LastWinText.text = LastWin.ToString();
    }

    void SetQtyFreeGameText()
    {
        if (QtyFreeGameText == null)
        {
            return;
        }

        QtyFreeGameText.text = CountFreeGame.ToString();
    }

    /// <summary>
    /// In the "TAKE" state the spin button goes through PressSpinButton, which first moves LastWin
    /// into Credits before betting. The double-up button is shown only in this state.
    /// </summary>
    void SetStatusMultiply2XButton(bool visible)
    {
        if (visible == true)
        {
            if (SpinButtonText != null)
            {
                SpinButtonText.text = "TAKE";
            }
            Multiply2XButton.gameObject.SetActive(true);
        }
        else
        {
            if (SpinButtonText != null)
            {
                SpinButtonText.text = "SPIN";
            }
            Multiply2XButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Flips AutoSpinMode and starts a spin at once. While the flag stays true, the turn-end
    /// coroutines queue further spins.
    /// </summary>
    public void PressAutoSpinButton()
    {
        if (BonusGameRunning == true)
        {
            return;
        }

        if (ShowedMiniGame != null)
        {
            return;
        }

        PlayAudioClipShot(SoundStartAutoGame);

        AnimationShowControl(StopAutoSpinButton);
        AnimationHideControl(AutoSpinButton);

        AutoSpinMode = (AutoSpinMode == false) ? true : false;



        PressSpinButton();
    }



    /// <summary>
    /// Calls PressSpinButton after a 0.1 s delay. Every auto-spin continuation goes through this
    /// coroutine.
    /// </summary>
    IEnumerator PressSpinButtonCoroutine()
    {
        yield return new WaitForSeconds(0.1f);
        PressSpinButton();
    }

    /// <summary>
    /// Starts one spin. It resets per-spin state, pays out any pending LastWin and lowers the bet
    /// if the balance cannot cover it. In the base game it then charges the total bet, saves and
    /// spins; in free-game mode it spends one free spin without charge. If the base-game balance is
    /// still short, it only logs and no spin starts.
    /// </summary>
    public void PressSpinButton()
    {
        if (BonusGameRunning == true)
        {
            return;
        }

        clipLevel1 = null;
        clipLevel2 = null;
        clipLevel3 = null;
        WinReel = -1;
        WinLine = -1;
        IsCreatedWinAnimation = false;
        CrossGameBannerShown = false;

        if (AutoSpinMode == false)
        {
            PlaySoundsButtonClick();
        }

        StopSoundClockTick();
        SetStatusMultiply2XButton(false);

        if (AutoSpinMode == true && StopAutoSpinButton != null)
        {
            AnimationEnableControl(StopAutoSpinButton);
        }

        if (ShowedFreeGameMenu != null)
        {
            StartCoroutine(HideFreeGameMenu());
            if (SoundBackground.isPlaying == false)
            {
                PlaySoundBackground();
            }
        }



        NeedStartFreeGame = false;
        NeedStartBonusGame = false;
        IsRunSlotTurnEnd = false;


        // The counter grows on every press that gets this far, free spins included, but the bonus
        // is armed only in the base game. A count that passed 60 during free games fires on the
        // first base-game spin after them. Example: at 59, the next base spin makes 60, sets
        // NeedStartBonusGame and resets the count to 0.
        QtySpinBonusGame++;
        if (QtySpinBonusGame >= 60)
        {

            if (WinSymbolIndex == -1)
            {
                NeedStartBonusGame = true;
                QtySpinBonusGame = 0;
            }

        }



        // Collecting the pending win before CheckAllowedBet lets that amount count toward
        // affording the bet.
        if (LastWin != 0)
        {
            Credits = Credits + LastWin;
            LastWin = 0;
            PlayAudioClipShot(SoundMoney);
            SetCreditsText();
            SetLastWinText();
        }

        CheckAllowedBet();

        // The win animation cache belongs to one spin and is emptied before the new spin's win
        // events refill it.
        CachWinAnimationList.Clear();

        if (WinSymbolIndex == -1)
        {
            if (Credits >= slot.refs.credits.totalBet())
            {
                Credits = Credits - slot.refs.credits.totalBet();

                // The isContinueAllow flag and the reduced balance are saved before the reels
                // start, so the charge is stored even if the scene is left mid-spin.
                ObscuredPrefs.SetBool("isContinueAllow", true);
                SaveCredits();

                OnSpinBegin();
                slot.spin(true);
            }
            else
            {
                Debug.Log("А бабла то нету!");
            }
        }
        else
        {
            // CountFreeGame only drops while positive. QtyFreeGamesPlayed counts every free spin
            // for the end-of-round summary.
            if (CountFreeGame > 0)
            {
                CountFreeGame--;
                SetQtyFreeGameText();
            }
            QtyFreeGamesPlayed++;
            OnSpinBegin();
            slot.spin(true);
        }

        SetCreditsText();

    }

    /// <summary>
    /// Lowers the bet per line step by step until the total bet fits the balance. The loop runs at
    /// most betPerLine - 1 times (betPerLine 5 allows up to 4 decBetPerLine calls) and stops as
    /// soon as totalBet() &lt;= Credits. If the lowest step is reached first, the total can still
    /// exceed the balance. The labels are refreshed in every case.
    /// </summary>
    void CheckAllowedBet()
    {
        if (slot.refs.credits.totalBet() > Credits)
        {
            for (int c = slot.refs.credits.betPerLine; c > 1; c--)
            {
                slot.refs.credits.decBetPerLine();
                if (slot.refs.credits.totalBet() <= Credits)
                {
                    break;
                }
            }
            
        }
        SetBetPerLineText();
        SetTotalBetText();


    }

    /// <summary>
    /// Ends auto mode and calls slot.spin(false). OnSpinBegin runs first, so scatter counters, win
    /// visuals and the win clip are reset again before that call.
    /// </summary>
    public void PressStopButton()
    {
        if (ShowedMiniGame != null)
        {
            return;
        }

        PlaySoundsButtonClick();

        if (AutoSpinMode == true)
        {
            AutoSpinMode = false;
        }

        OnSpinBegin();
        slot.spin(false);
        SetCreditsText();
    }

    /// <summary>
    /// Turns auto mode off and swaps the buttons back. The reels are stopped only if the slot is in
    /// the spinning state. A turn already ending queues no further spin, because SlotTurnEnd checks
    /// AutoSpinMode.
    /// </summary>
    public void PressStopAutoButton()
    {
        if (BonusGameRunning == true)
        {
            return;
        }

        if (ShowedMiniGame != null)
        {
            return;
        }

        PlayAudioClipShot(SoundStopAutoGame);

        if (AutoSpinMode == true)
        {
            AutoSpinMode = false;
        }

        AnimationShowControl(AutoSpinButton);
        AnimationHideControl(StopAutoSpinButton);

        if (slot.state == SlotState.spinning)
        {
            OnSpinBegin();
            slot.spin(false);
        }

        SetCreditsText();
    }

    public void PressLinePlusButton()
    {
        if (BonusGameRunning == true)
        {
            return;
        }

        if (ShowedMiniGame != null)
        {
            return;
        }

        PlaySoundsButtonClick();
        slot.refs.credits.incLinesPlayed();
        SetCountLinesText();
        SetTotalBetText();
    }

    public void PressLineMinusButton()
    {
        if (BonusGameRunning == true)
        {
            return;
        }

        if (ShowedMiniGame != null)
        {
            return;
        }

        PlaySoundsButtonClick();
        slot.refs.credits.decLinesPlayed();
        SetCountLinesText();
        SetTotalBetText();
    }

    public void PressBetPerLinePlusButton()
    {
        if (BonusGameRunning == true)
        {
            return;
        }

        if (ShowedMiniGame != null)
        {
            return;
        }

        PlaySoundsButtonClick();

        // If the raised bet no longer fits the balance, the bet wraps back to the lowest step
        // (betPerLine 1, index 0).
        slot.refs.credits.incBetPerLine();
        if (slot.refs.credits.totalBet() > Credits)
        {
            slot.refs.credits.betPerLine = 1;
            slot.refs.credits.betPerLineIndex = 0;
        }

        SetBetPerLineText();
        SetTotalBetText();
    }

    /// <summary>
    /// Clears win visuals and sets the maximum bet per line, with index MaxBetPerLine - 1, and 243
    /// lines. That is the count BuildLines produces with three visible rows (3^5). Unlike the other
    /// bet buttons it does not compare against the balance; CheckAllowedBet lowers the bet at the
    /// next spin if needed.
    /// </summary>
    public void PressMaxBetButton()
    {
        if (BonusGameRunning == true)
        {
            return;
        }

        slot.refs.lines.hideLines();
        ClearList(AnimationList);
        ClearList(LineBackList);
        ClearList(BackSymbolList);
        slot.refs.wins.pauseWins();

        slot.refs.credits.betPerLine = SlotCredits.MaxBetPerLine;
        slot.refs.credits.betPerLineIndex = SlotCredits.MaxBetPerLine - 1;

        slot.refs.credits.linesPlayed = 243;

        SetCountLinesText();
        SetBetPerLineText();
        SetTotalBetText();
    }

    public void PressBetPerLineMinusButton()
    {
        if (BonusGameRunning == true)
        {
            return;
        }

        if (ShowedMiniGame != null)
        {
            return;
        }

        PlaySoundsButtonClick();

        slot.refs.credits.decBetPerLine();

        SetBetPerLineText();
        SetTotalBetText();

    }

    /// <summary>
    /// Clears win visuals, locks the controls and opens the pay table over the canvas as
    /// ShowedMiniGame. HideCurrentMiniGame restores the controls when the overlay is closed.
    /// </summary>
    public void PressPayTableButton()
    {
        if (BonusGameRunning == true)
        {
            return;
        }

        if (ShowedMiniGame != null)
        {

            return;
        }

        PlaySoundsButtonClick();

        slot.refs.lines.hideLines();
        ClearList(AnimationList);
        ClearList(LineBackList);
        ClearList(BackSymbolList);
        slot.refs.wins.pauseWins();

        if (ShowedFreeGameMenu != null)
        {
            StartCoroutine(HideFreeGameMenu());
        }

        AnimationDisableControl(BetPerLinePlusButton);
        AnimationDisableControl(MaxBetButton);
        AnimationDisableControl(LinePlusButton);
        AnimationDisableControl(AutoSpinButton);
        AnimationDisableControl(StopAutoSpinButton);
        AnimationHideControl(PayTableButton);
        AnimationHideControl(StopButton);

        AnimationDisableControl(Multiply2XButton);
        AnimationDisableControl(SpinButton);

        AnimationDisableControl(GetCreditsButton);

        ShowedMiniGame = Instantiate(PayTablePrefab, new Vector3(0, 0f, 0), Quaternion.Euler(new Vector3(0f, 0f, 0f))) as GameObject;
        ShowedMiniGame.transform.SetParent(Canvas.transform);
        ShowedMiniGame.transform.localPosition = new Vector3(0f, 0, 0);
        ShowedMiniGame.transform.localScale = new Vector3(1.02f, 1f, 1f);
        ShowedMiniGame.transform.SetAsLastSibling();
        PayInfoManager script = ShowedMiniGame.GetComponent<PayInfoManager>();
        script.InitPayInfo();
    }

    /// <summary>
    /// Opens the double-up game with the pending LastWin. The win stays in LastWin, with the spin
    /// button hidden, until HideCurrentMiniGame replaces it with the game's Bonus.
    /// </summary>
    public void Press2xButton()
    {
        if (BonusGameRunning == true)
        {
            return;
        }

        PlaySoundsButtonClick();

        StopSoundClockTick();

        if (ShowedFreeGameMenu != null)
        {
            StartCoroutine(HideFreeGameMenu());
        }

        slot.refs.lines.hideLines();
        ClearList(AnimationList);
        ClearList(LineBackList);
        ClearList(BackSymbolList);
        slot.refs.wins.pauseWins();

        AnimationDisableControl(BetPerLinePlusButton);
        AnimationDisableControl(MaxBetButton);
        AnimationDisableControl(LinePlusButton);
        AnimationDisableControl(AutoSpinButton);
        AnimationDisableControl(PayTableButton);        
        AnimationHideControl(Multiply2XButton);
        AnimationHideControl(SpinButton);
        AnimationDisableControl(GetCreditsButton);

        ShowedMiniGame = Instantiate(MultipleGamePrefab, new Vector3(0, 0f, 0), Quaternion.Euler(new Vector3(0f, 0f, 0f))) as GameObject;
        ShowedMiniGame.transform.SetParent(Canvas.transform);
        ShowedMiniGame.transform.localPosition = new Vector3(-5.85f, 12.35f, 0);
        ShowedMiniGame.transform.localScale = new Vector3(1f, 1f, 1f);
        ShowedMiniGame.transform.SetAsLastSibling();

        MiniGame2xMultipleScript script = ShowedMiniGame.GetComponent<MiniGame2xMultipleScript>();
        if (script != null)
        {
            script.InitGame(LastWin);
        }
    }



    /// <summary>
    /// Leaves for the main menu. It stops a running spin, closes any mini game (paying a double-up
    /// Bonus), adds the pending win and saves before loading MainMenuScene. IsBackFromGame is set
    /// on the singleton only when the singleton exists.
    /// </summary>
    public void PressMenuButton()
    {
        PlaySoundsButtonClick();

        if (slot.state == SlotState.spinning)
        {
            PressStopButton();
        }

        if (ManagerSingleton.Instance != null)
        {
            ManagerSingleton.Instance.IsBackFromGame = true;
        }

        HideCurrentMiniGame();
        Credits = Credits + LastWin;
        LastWin = 0;
        SaveCredits();

        Application.LoadLevel("MainMenuScene");
    }

    /// <summary>
    /// Slot raises static events, so the handlers are added here and removed in OnDisable. Without
    /// the removal a destroyed manager would stay subscribed and keep receiving calls.
    /// </summary>
    void OnEnable()
    {
        Slot.OnSpinDone += OnSpinDone;
        Slot.OnSpinDoneNoWins += OnSpinDoneNoWins;
        Slot.OnLineWinComputed += OnLineWinComputed;
        Slot.OnLineWinDisplayed += OnLineWinDisplayed;
        Slot.OnScatterSymbolHit += OnScatterSymbolHit;
        Slot.OnWinDisplayedCycle += OnWinDisplayedCycle;
        Slot.OnReelLand += OnReelLand;
    }

    void OnDisable()
    {
        Slot.OnSpinDone -= OnSpinDone;
        Slot.OnSpinDoneNoWins -= OnSpinDoneNoWins;
        Slot.OnLineWinComputed -= OnLineWinComputed;
        Slot.OnLineWinDisplayed -= OnLineWinDisplayed;
        Slot.OnScatterSymbolHit -= OnScatterSymbolHit;
        Slot.OnWinDisplayedCycle -= OnWinDisplayedCycle;
        Slot.OnReelLand -= OnReelLand;
    }

    /// <summary>
    /// Per-spin reset shared by the spin, stop and stop-auto paths. It zeroes the scatter counts,
    /// hides lines, resumes the win display, stops the win clip, locks the controls and destroys
    /// the last spin's visuals. The spin sound plays only in the base game.
    /// </summary>
    void OnSpinBegin()
    {
        QtyScatterWin = 0;
        QtyBonusWin = 0;
        slot.refs.lines.hideLines();
        slot.refs.wins.resumeWins();
        PlayAudioClip(null);
        AnimationStartedSpin();
        SetLastWinText();
        SetCurrentStatusText(String.Empty);
        ClearList(AnimationList);
        ClearList(LineBackList);
        ClearList(BackSymbolList);

        if (WinSymbolIndex == -1)
        {
            PlaySoundSpin();
        }

    }



    /// <summary>
    /// Runs when the reels finish. It only stops the spin sound and disables the stop button; the
    /// win events or OnSpinDoneNoWins end the turn.
    /// </summary>
    void OnSpinDone(int totalWon, int timesWin)
    {
        AnimationDisableControl(StopButton);
        StopPlaySoundSpin();
    }

    /// <summary>
    /// With no wins there is no win-display cycle to end the turn, so SlotTurnEnd starts at once.
    /// </summary>
    void OnSpinDoneNoWins()
    {
      
            if (IsRunSlotTurnEnd == false)
            {
                StartCoroutine(SlotTurnEnd(0f));
            }
       
    }


    /// <summary>
    /// Linear search by symbol object; returns null when the symbol has no entry yet.
    /// </summary>
    CachWinSymbols FindInCachWinAnimationList(GameObject Parent)
    {
        foreach(var item in CachWinAnimationList)
        {
            if (item.Parent == Parent)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Called for each winning line. For every winning symbol object it records which animation to
    /// play: the long one when the line has at least MinSymbolForLongAnim symbols. It also gathers
    /// the win sound candidates and adds the payout to LastWin. In free-game mode the payout is
    /// doubled and also added to FeatureWin, so a line paying 20 adds 40 to both.
    /// </summary>
    void OnLineWinComputed(SlotWinData win)
    {
        IsCreatedWinAnimation = false;


        for (int i = 0; i < win.symbols.Count; i++)
        {
            GameObject symbol = win.symbols[i];

            SlotSymbol slotSymbol = symbol.GetComponent<SlotSymbol>();

            CachWinSymbols cachWinSymbols = FindInCachWinAnimationList(symbol);
            if (cachWinSymbols != null)
            {
                GameObject AnimPrefab;
                bool IsLongAnimation = false;
                if (win.symbols.Count >= slotSymbol.MinSymbolForLongAnim)
                {
                    AnimPrefab = slotSymbol.AnimLongSymbolPrefab;
                    IsLongAnimation = true;
                }
                else
                {
                    AnimPrefab = slotSymbol.AnimSymbolPrefab;
                }

                // A symbol shared by several winning lines keeps the long animation once any of
                // them qualifies; a shorter line never replaces it.
                if (cachWinSymbols.AnimationPrefab != AnimPrefab)
                {
                    if (IsLongAnimation == true)
                    {
                        cachWinSymbols.AnimationPrefab = AnimPrefab;
                    }
                }
            }
            else
            {
                CachWinSymbols cachWinSymbol = new CachWinSymbols();
                cachWinSymbol.Parent = symbol;
                if (win.symbols.Count >= slotSymbol.MinSymbolForLongAnim)
                {
                    cachWinSymbol.AnimationPrefab = slotSymbol.AnimLongSymbolPrefab;
                }
                else
                {
                    cachWinSymbol.AnimationPrefab = slotSymbol.AnimSymbolPrefab;
                }
                CachWinAnimationList.Add(cachWinSymbol);
            }


            // Later wins of the same sound class overwrite the clip chosen by earlier ones.
            if (win.symbols.Count == 5)
            {
                clipLevel1 = GetAudioBySymbol(slotSymbol, win.symbols.Count);
            }
            else
            {
                if (slotSymbol.IsWildSymbol == true)
                {
                    clipLevel2 = GetAudioBySymbol(slotSymbol, win.symbols.Count);
                }
                else
                {
                    clipLevel3 = GetAudioBySymbol(slotSymbol, win.symbols.Count);
                }
            }

        }

        int paid = win.paid;
        if (WinSymbolIndex != -1)
        {
            paid = paid * 2;
        }
        LastWin = LastWin + paid;
        if (WinSymbolIndex != -1)
        {
            FeatureWin = FeatureWin + paid;
        }
        SetLastWinText();
    }

    /// <summary>
    /// Called each time the slot displays a winning line. The first call of a spin plays the win
    /// sound, spawns the cached symbol animations and re-enables controls. Every call draws that
    /// line's boxes and labels. The turn ends once the display loop has run through once, or 2.5 s
    /// into the first loop when a feature is pending or auto mode is on.
    /// </summary>
    void OnLineWinDisplayed(SlotWinData win, bool isFirstLoop)
    {

        if (CrossGameBannerShown == false)
        {
            CrossGameBannerShown = true;

            if (AdsSystem_Manager.Instance != null)
            {
                AdsSystem_Manager.Instance.ShowNextCrossGameBanner();
            }

        }
        


        if (IsCreatedWinAnimation == false)
        {

            if (clipLevel1 != null)
            {
                PlayAudioClipShot(clipLevel1);
            }
            else if (clipLevel2 != null)
            {
                PlayAudioClipShot(clipLevel2);
            }
            else
            {
                PlayAudioClipShot(clipLevel3);
            }

            foreach (var item in CachWinAnimationList)
            {
                CreateBackFrame(item.Parent);
                CreateAnimation(item.AnimationPrefab, item.Parent, 16);
            }

            IsCreatedWinAnimation = true;

            // Controls come back here only in the base game or while free spins remain; after a
            // winning last free spin, AnimatedFreeGameSymbols handles the buttons. Each button
            // also needs no pending feature, most need auto mode off, and the bet controls also
            // need the base game.
            if (WinSymbolIndex == -1 || CountFreeGame != 0)
            {
                if (LastWin != 0)
                {
                    if (NeedStartFreeGame == false && NeedStartBonusGame == false && AutoSpinMode == false)
                    {
                        SetStatusMultiply2XButton(true);
                    }
                }

                if (NeedStartFreeGame == false && NeedStartBonusGame == false && AutoSpinMode == false)
                {
                    AnimationEnableControl(SpinButton);
                }

                if (NeedStartFreeGame == false && NeedStartBonusGame == false)
                {
                    AnimationEnableControl(AutoSpinButton);
                }

                if (NeedStartFreeGame == false && NeedStartBonusGame == false && AutoSpinMode == false)
                {
                    if (WinSymbolIndex == -1)
                    {
                        AnimationEnableControl(MaxBetButton);
                    }
                }

                if (NeedStartFreeGame == false && NeedStartBonusGame == false && AutoSpinMode == false)
                {
                    if (WinSymbolIndex == -1)
                    {
                        AnimationEnableControl(BetPerLinePlusButton);
                    }
                }

                if (NeedStartFreeGame == false && NeedStartBonusGame == false && AutoSpinMode == false)
                {
                    if (WinSymbolIndex == -1)
                    {
                        AnimationEnableControl(LinePlusButton);
                    }
                }

                if (NeedStartFreeGame == false && NeedStartBonusGame == false && AutoSpinMode == false)
                {
                    AnimationEnableControl(PayTableButton);
                }

            }

        }

        // The line is drawn and framed only with no feature pending and auto mode off. Otherwise
        // the display stays on the symbol animations.
        if (NeedStartFreeGame == false && NeedStartBonusGame == false && AutoSpinMode == false)
        {
            slot.refs.lines.displayOneLine(win.lineNumber);
        }
        // LineBackList holds only the current line's boxes, so clearing it leaves one line framed
        // at a time.
        ClearList(LineBackList);
        int paidfinal = win.paid;

        if (WinSymbolIndex != -1)
        {
            paidfinal = paidfinal * 2;
        }

        if (NeedStartFreeGame == false && NeedStartBonusGame == false && AutoSpinMode == false)
        {
            for (int i = 0; i < win.symbols.Count; i++)
            {
                GameObject symbol = win.symbols[i];
                CreateWinFrame(symbol, win.lineNumber, paidfinal, isFirstLoop, (i == 0), win.setIndex);
            }
        }


        slot.refs.wins.showWinTime = 0.5f;

        // isFirstLoop false means the display has cycled past every line once, which ends the
        // turn.
        if (isFirstLoop == false)
        {
            if (IsRunSlotTurnEnd == false)
            {
                StartCoroutine(SlotTurnEnd(0f));
            }
        }
        else
        {
            // With a feature pending or auto mode on, the turn does not wait for the full cycle:
            // the wins display is paused and SlotTurnEnd runs after 2.5 s.
            if (NeedStartFreeGame == true || NeedStartBonusGame == true || AutoSpinMode == true)
            {
                if (IsRunSlotTurnEnd == false)
                {
                 slot.refs.wins.pauseWins();
                    StartCoroutine(SlotTurnEnd(2.5f));
                }
            }
        }



    }

    /// <summary>
    /// Spawns an animation prefab as a centred child of the symbol with the given sorting order and
    /// records it in AnimationList for later destruction. Win animations use 16, above the back
    /// frames at 15. A null prefab is skipped.
    /// </summary>
    void CreateAnimation(GameObject AnimationPrefab, GameObject Parent, int SortOrder)
    {
        if (AnimationPrefab == null)
        {
            return;
        }

        SymbolInstantiate = Instantiate(AnimationPrefab, new Vector3(0, 0f, 0), Quaternion.Euler(new Vector3(0f, 0f, 0f))) as GameObject;
        SymbolInstantiate.transform.SetParent(Parent.transform);
        SymbolInstantiate.transform.localPosition = new Vector3(0f, 0, 0);
        SymbolInstantiate.transform.localScale = new Vector3(1f, 1f, 1f);
        SymbolInstantiate.GetComponent<Renderer>().sortingOrder = SortOrder;
        AnimationList.Add(SymbolInstantiate);
    }

    /// <summary>
    /// Only hits from set 9 count, and only a higher count replaces the stored one, so
    /// QtyScatterWin holds the largest count reported this spin. Three or more arm free games.
    /// </summary>
    void OnScatterSymbolHit(SlotScatterHitData hit)
    {
        if (hit.setIndex == 9 && hit.hits > QtyScatterWin)
        {
            QtyScatterWin = hit.hits;
            if (QtyScatterWin >= 3)
            {
                NeedStartFreeGame = true;
            }
        }
    }

    void OnWinDisplayedCycle(int count)
    {
        slot.refs.lines.hideLines();
    }

    /// <summary>
    /// Plays a landing sound for each reel in the base game; reelNumber is 1-based. If the reel
    /// shows a scatter and enough reels remain to still reach three scatters, a rising scatter
    /// sound is picked from QtyScatterWin as it stands at that moment. Otherwise the plain landing
    /// sound plays.
    /// </summary>
    void OnReelLand(int reelNumber)
    {
        if (WinSymbolIndex != -1)
        {
            return;
        }

        bool IsFindScatterOnReel = false;

        SlotReel reel = slot.reels[reelNumber - 1];
        for(int i = Slot.FirstRowInView; i <= Slot.LastRowInView; i ++)
        {
            GameObject symbol = reel.symbols[i];
            SlotSymbol slotSymbol = symbol.GetComponent<SlotSymbol>();
            if (slotSymbol != null)
            {
                if (slotSymbol.IsScatterSymbol == true)
                {
                    IsFindScatterOnReel = true;
                }
            }
        }

        // Example with ReelCount 5 and no scatters counted yet. On reel 3, 2 reels remain and 3 -
        // (0 + 1) = 2 more scatters are needed; 2 - 2 >= 0, so ProcScatter1 plays. On reel 4, 1 -
        // 2 < 0, so SoundOneSpinCompleted plays.
        int CheckReelCount = Slot.ReelCount - reelNumber;
        int CheckScatterCount = 3 - (QtyScatterWin + 1);

        if (IsFindScatterOnReel == true && (CheckReelCount - CheckScatterCount >= 0))
        {
            if (QtyScatterWin == 0)
            {
                PlayAudioClipShot(ProcScatter1);
            }

            if (QtyScatterWin == 1)
            {
                PlayAudioClipShot(ProcScatter2);
            }

            if (QtyScatterWin == 2)
            {
                PlayAudioClipShot(ProcScatter3);
            }

            if (QtyScatterWin == 3)
            {
                PlayAudioClipShot(ProcScatter4);
            }

            if (QtyScatterWin == 4)
            {
                PlayAudioClipShot(ProcScatter5);
            }
        }
        else
        {
            PlayAudioClipShot(SoundOneSpinCompleted);
        }


    }

    /// <summary>
    /// Locks every betting and navigation control for the spin and shows the stop button, enabled.
    /// </summary>
    void AnimationStartedSpin()
    {
        AnimationDisableControl(SpinButton);
        AnimationEnableControl(StopButton);
        AnimationShowControl(StopButton);

        AnimationDisableControl(LinePlusButton);
        AnimationDisableControl(LineMinusButton);
        AnimationDisableControl(BetPerLinePlusButton);
        AnimationDisableControl(MaxBetButton);
        AnimationDisableControl(BetPerLineMinusButton);
        AnimationDisableControl(PayTableButton);
        AnimationDisableControl(AutoSpinButton);
        AnimationDisableControl(GetCreditsButton);
    }

    /// <summary>
    /// Restores controls at turn end. With free spins left, the spin, auto and pay-table buttons
    /// stay disabled and the bet controls are untouched; the free-game coroutines re-enable
    /// spinning.
    /// </summary>
    void AnimationStopSpin()
    {
        AnimationEnableControl(GetCreditsButton);

        AnimationHideControl(StopButton);

        if (CountFreeGame == 0)
        {
            AnimationEnableControl(BetPerLinePlusButton);
            AnimationEnableControl(MaxBetButton);
            AnimationEnableControl(BetPerLineMinusButton);
            AnimationEnableControl(LinePlusButton);
            AnimationEnableControl(LineMinusButton);
            AnimationEnableControl(SpinButton);
            AnimationShowControl(SpinButton);
            AnimationEnableControl(AutoSpinButton);
            AnimationEnableControl(PayTableButton);
        }
        else
        {
            AnimationShowControl(SpinButton);
            AnimationDisableControl(SpinButton);
            AnimationDisableControl(AutoSpinButton);
            AnimationDisableControl(PayTableButton);
        }
    }

    /// <summary>
    /// Show and Hide toggle the button's GameObject, while Enable and Disable toggle only
    /// interactable. All four ignore unassigned buttons.
    /// </summary>
    void AnimationShowControl(Button Control)
    {
        if (Control == null)
        {
            return;
        }
        Control.gameObject.SetActive(true);
    }

    void AnimationHideControl(Button Control)
    {
        if (Control == null)
        {
            return;
        }
        Control.gameObject.SetActive(false);
    }

    void AnimationEnableControl(Button Control)
    {
        if (Control == null)
        {
            return;
        }
        Control.interactable = true;
    }

    void AnimationDisableControl(Button Control)
    {
        if (Control == null)
        {
            return;
        }
        Control.interactable = false;
    }

    /// <summary>
    /// On first run it writes the defaults and saves them: the first-run flag, sound on, bonus
    /// counter 40, all lines, bet 1 and START_QTY_MONEY. Every run then reads the stored values
    /// back, so the defaults also reach the fields through ObscuredPrefs.
    /// </summary>
    void LoadCredits()
    {
        bool IsNotFirstRun = ObscuredPrefs.GetBool("notfirstrun");
        if (IsNotFirstRun == false)
        {

            ObscuredPrefs.SetBool("notfirstrun", true);
            ObscuredPrefs.SetBool("isSoundMute", false);

            QtySpinBonusGame = 40;
            ObscuredPrefs.SetInt("QtySpinBonusGame", QtySpinBonusGame);



            slot.refs.credits.linesPlayed = slot.lines.Count;
            slot.refs.credits.betPerLine = 1;
            Credits = START_QTY_MONEY;
            SaveCredits();
        }


        Credits = ObscuredPrefs.GetInt("Credits");
        slot.refs.credits.linesPlayed = ObscuredPrefs.GetInt("Lines");
        slot.refs.credits.betPerLine = ObscuredPrefs.GetInt("BetPerLine");
        QtySpinBonusGame = ObscuredPrefs.GetInt("QtySpinBonusGame");
        isSoundMute = ObscuredPrefs.GetBool("isSoundMute");
    }

    /// <summary>
    /// Writes balance, lines, bet per line and bonus counter, then flushes with ObscuredPrefs.Save.
    /// The sound buttons also use it to flush the mute flag.
    /// </summary>
    public void SaveCredits()
    {
        ObscuredPrefs.SetInt("Credits", Credits);
        ObscuredPrefs.SetInt("Lines", slot.refs.credits.linesPlayed);
        ObscuredPrefs.SetInt("BetPerLine", slot.refs.credits.betPerLine);
        ObscuredPrefs.SetInt("QtySpinBonusGame", QtySpinBonusGame);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Closes the open overlay and restores controls; returns at once when nothing is open. For the
    /// double-up game, its Bonus replaces the pending win. Bonus goes to Credits (and to FeatureWin
    /// in free games), LastWin becomes 0 and the balance is saved; no money sound plays when Bonus
    /// is 0. For the pay table, the buttons its opening locked are enabled again.
    /// </summary>
    public void HideCurrentMiniGame()
    {
        if (ShowedMiniGame == null)
        {
            return;
        }


        MiniGame2xMultipleScript doubleUpGame = ShowedMiniGame.GetComponent<MiniGame2xMultipleScript>();
        if (doubleUpGame != null)
        {
            Credits = Credits + doubleUpGame.Bonus;
            LastWin = 0;
            if (WinSymbolIndex != -1)
            {
                FeatureWin += doubleUpGame.Bonus;
            }

            if (doubleUpGame.Bonus != 0)
            {
                PlayAudioClipShot(SoundMoney);
            }

            if (WinSymbolIndex == -1)
            {
                AnimationEnableControl(BetPerLinePlusButton);
                AnimationEnableControl(MaxBetButton);
                AnimationEnableControl(LinePlusButton);
            }

            if (WinSymbolIndex == -1)
            {
                AnimationEnableControl(PayTableButton);
            }
            AnimationEnableControl(AutoSpinButton);
            AnimationShowControl(SpinButton);

            SetLastWinText();
            SetCreditsText();
           SetStatusMultiply2XButton(false);
            SaveCredits();
        }
        else
        {
            if (WinSymbolIndex == -1)
            {
                AnimationEnableControl(BetPerLinePlusButton);
                AnimationEnableControl(MaxBetButton);
                AnimationEnableControl(LinePlusButton); 
            }

            AnimationEnableControl(AutoSpinButton);
            AnimationShowControl(PayTableButton);

            AnimationEnableControl(Multiply2XButton);
            AnimationShowControl(SpinButton);
            AnimationEnableControl(SpinButton);
        }


        AnimationEnableControl(GetCreditsButton);

        DestroyObject(ShowedMiniGame);
        ShowedMiniGame = null;

        
    }

    /// <summary>
    /// One-shot click through PlayClipAtPoint; silent when muted or when no clip is assigned.
    /// </summary>
    public void PlaySoundsButtonClick()
    {
        if (isSoundMute == true)
        {
            return;
        }

        if (SoundButtonClick != null)
        {
            AudioSource.PlayClipAtPoint(SoundButtonClick, transform.position);
        }
    }

    void PlaySoundSpin()
    {
        if (isSoundMute == true)
        {
            return;
        }

        if (SoundSpin != null)
        {
            SoundSpin.Play();
        }
    }

    void StopPlaySoundSpin()
    {

        if (SoundSpin != null)
        {
            SoundSpin.Stop();
        }
    }

    /// <summary>
    /// Plays a win clip on the dedicated SoundSymbolWin source, replacing any clip in progress; a
    /// non-null clip is ignored while muted. Passing null stops and clears the source, which
    /// OnSpinBegin and SlotTurnEnd use to cut win sounds.
    /// </summary>
    void PlayAudioClip(AudioClip audioclip)
    {
        if (audioclip != null)
        {
            if (isSoundMute == false)
            {

                if (SoundSymbolWin.clip != null)
                {
                    SoundSymbolWin.Stop();
                }
                SoundSymbolWin.clip = audioclip;
                SoundSymbolWin.Play();
            }
        }
        else
        {
            if (SoundSymbolWin.clip != null)
            {
                SoundSymbolWin.Stop();
                SoundSymbolWin.clip = null;
            }
        }
    }

    /// <summary>
    /// PlayClipAtPoint creates a temporary source at this object's position, so overlapping
    /// one-shots do not cut each other off.
    /// </summary>
    public void PlayAudioClipShot(AudioClip audioclip)
    {
        if (isSoundMute == true)
        {
            return;
        }

        if (audioclip == null)
        {
            return;
        }

        AudioSource.PlayClipAtPoint(audioclip, transform.position);
    }

    /// <summary>
    /// The click plays before the flag changes, so it stays silent when leaving mute. In free-game
    /// mode the free-game music resumes instead of the normal background.
    /// </summary>
    public void PressSoundOnButton()
    {
        PlaySoundsButtonClick();
        isSoundMute = false;
        ObscuredPrefs.SetBool("isSoundMute", isSoundMute);
        SaveCredits();

        if (WinSymbolIndex != -1)
        {
            PlaySoundBackgroundBonusGame();
        }
        else
        {
            PlaySoundBackground();
        }

        CheckStatusSoundButtons();
    }

    /// <summary>
    /// Stops every looping source as well as setting the flag. One-shot clips already started play
    /// to their end.
    /// </summary>
    public void PressSoundOffButton()
    {
        PlaySoundsButtonClick();
        isSoundMute = true;
        StopPlaySoundSpin();
        StopSoundClockTick();
        StopSoundBackground();
        StopSoundBackgroundBonusGame();
        StopSoundBackgroundBonus2Game();
        ObscuredPrefs.SetBool("isSoundMute", isSoundMute);
        SaveCredits();
        CheckStatusSoundButtons();
    }

    /// <summary>
    /// Restart pattern shared by the looping players: a playing source is stopped first and started
    /// again only when not muted.
    /// </summary>
    void PlaySoundClockTick()
    {
        if (SoundClockTick == null)
        {
            return;
        }

        if (SoundClockTick.isPlaying == true)
        {
            SoundClockTick.Stop();
        }
        if (isSoundMute == false)
        {
            SoundClockTick.Play();
        }
    }

    void StopSoundClockTick()
    {
        if (SoundClockTick == null)
        {
            return;
        }

        SoundClockTick.Stop();
    }

    void CheckStatusSoundButtons()
    {
        if (isSoundMute)
        {
            AnimationHideControl(SoundOffButton);
            AnimationShowControl(SoundOnButton);
        }
        else
        {
            AnimationHideControl(SoundOnButton);
            AnimationShowControl(SoundOffButton);
        }
    }

    public void PlaySoundBackground()
    {
        if (SoundBackground == null)
        {
            return;
        }

        if (SoundBackground.isPlaying == true)
        {
            SoundBackground.Stop();
        }
        if (isSoundMute == false)
        {
            SoundBackground.Play();
        }
    }

    public void StopSoundBackground()
    {
        if (SoundBackground == null)
        {
            return;
        }
        SoundBackground.Stop();
    }



    public void PlaySoundBackgroundBonusGame()
    {
        if (SoundBackgroundFreeGame == null)
        {
            return;
        }

        if (SoundBackgroundFreeGame.isPlaying == true)
        {
            SoundBackgroundFreeGame.Stop();
        }
        if (isSoundMute == false)
        {
            SoundBackgroundFreeGame.Play();
        }
    }

    public void StopSoundBackgroundBonusGame()
    {
        if (SoundBackgroundFreeGame == null)
        {
            return;
        }
        SoundBackgroundFreeGame.Stop();
    }

    void PauseSoundBackgroundBonusGame()
    {
        if (SoundBackgroundFreeGame == null)
        {
            return;
        }
        SoundBackgroundFreeGame.Pause();
    }

    void PlaySoundBackgroundBonus2Game()
    {
        if (SoundBackgroundFree2Game == null)
        {
            return;
        }

        if (SoundBackgroundFree2Game.isPlaying == true)
        {
            SoundBackgroundFree2Game.Stop();
        }
        if (isSoundMute == false)
        {
            SoundBackgroundFree2Game.Play();
        }
    }

    void StopSoundBackgroundBonus2Game()
    {
        if (SoundBackgroundFree2Game == null)
        {
            return;
        }
        SoundBackgroundFree2Game.Stop();
    }


    /// <summary>
    /// Slides the two free-game panels in over 1 s with DOTween, to local x -337 and 427. Their
    /// starting x is stored the first time so HidePanelFreeGame can return them.
    /// </summary>
    void ShowPanelFreeGame()
    {
        if (PanelFreeGame != null)
        {
            // 0 means not captured yet; a panel whose start x is itself 0 is simply read again.
            if (PanelFreeGameHidePosX == 0f)
            {
                PanelFreeGameHidePosX = PanelFreeGame.rectTransform.localPosition.x;
            }

            PanelFreeGame.rectTransform.DOLocalMoveX(-337, 1f);
        }
        if (PanelFreeGameSec != null)
        {
            if (PanelFreeGameHidePosXSec == 0f)
            {
                PanelFreeGameHidePosXSec = PanelFreeGameSec.rectTransform.localPosition.x;
            }


            PanelFreeGameSec.rectTransform.DOLocalMoveX(427, 1f);
        }
    }

    void HidePanelFreeGame()
    {
        if (PanelFreeGame != null)
        {
           PanelFreeGame.rectTransform.DOLocalMoveX(PanelFreeGameHidePosX, 1f);
        }
        if (PanelFreeGameSec != null)
        {
            PanelFreeGameSec.rectTransform.DOLocalMoveX(PanelFreeGameHidePosXSec, 1f);
        }

    }

    /// <summary>
    /// Finishes a spin after Delay seconds. It stops the win clip, restores controls, then either
    /// starts the bonus game or handles free games, the TAKE offer, the clock tick and auto-spin.
    /// The next auto spin is queued by AnimatedFreeGameSymbols in free-game mode, by StartFreeGame
    /// on a new trigger, or by PressSpinButtonCoroutine when neither started; the bonus path queues
    /// none.
    /// </summary>
    IEnumerator SlotTurnEnd(float Delay)
    {
        IsRunSlotTurnEnd = true;
        yield return new WaitForSeconds(Delay);
        PlayAudioClip(null);
        AnimationStopSpin();

        if (NeedStartBonusGame == true)
        {
            RunBonusGame();
        }
        else
        {
            if (LastWin != 0)
            {
                if (NeedStartFreeGame == false && AutoSpinMode == false)
                {
                    SetStatusMultiply2XButton(true);
                }
            }

            // The zero-second wait yields once before the free-game checks continue.
            yield return new WaitForSeconds(0f);

            bool autoSpinAlreadyRunInOtherPlace = false;

            if (WinSymbolIndex != -1)
            {
                autoSpinAlreadyRunInOtherPlace = true;
                StartCoroutine(AnimatedFreeGameSymbols());
            }

            // With no free spins left (the base game, or the last free spin), three or more
            // scatters pay the pending win and open a new round. While spins remain, the same
            // trigger adds 10, 15 or 25 to those left.
            if (NeedStartFreeGame == true)
            {
                if (CountFreeGame == 0)
                {
                    Credits = Credits + LastWin;
                    LastWin = 0;
                    SetLastWinText();
                    SetCreditsText();

                    autoSpinAlreadyRunInOtherPlace = true;
                    StartCoroutine(StartFreeGame());
                }
                else
                {
                    CountFreeGame = CountFreeGame + GetCountFreeGame();
                    SetQtyFreeGameText();
                }
            }

            // The clock tick plays alongside a pending win only when no free spins remain and auto
            // mode is off. The next spin press stops it.
            if (AutoSpinMode == false)
            {
                if (LastWin != 0)
                {
                    if (CountFreeGame == 0)
                    {
                        PlaySoundClockTick();
                    }
                }
            }



            if (AutoSpinMode == true)
            {
                if (autoSpinAlreadyRunInOtherPlace == false)
                {
                    StartCoroutine(PressSpinButtonCoroutine());
                }
            }
        }
    }

    /// <summary>
    /// Enters free-game mode. It resets the round totals, sets WinSymbolIndex to 1, locks the bet
    /// controls and switches music. It sets CountFreeGame from the scatter count, slides the panels
    /// in and darkens the backgrounds to grey (143/255) over 1.5 s. None of this happens when
    /// MenuFreeGamePrefab is unassigned, but auto mode still continues.
    /// </summary>
    IEnumerator StartFreeGame()
    {
        if (MenuFreeGamePrefab != null)
        {
            FeatureWin = 0;
            QtyFreeGamesPlayed = 0;
            WinSymbolIndex = 1;
            slot.refs.lines.hideLines();
            ClearList(AnimationList);
            ClearList(LineBackList);
            ClearList(BackSymbolList);
            slot.refs.wins.pauseWins();

            StopSoundBackground();

            PlayAudioClipShot(SoundStartFreeGame);

            AnimationDisableControl(BetPerLinePlusButton);
            AnimationDisableControl(MaxBetButton);
            AnimationDisableControl(BetPerLineMinusButton);
            AnimationDisableControl(LinePlusButton);
            AnimationDisableControl(LineMinusButton);
            AnimationDisableControl(PayTableButton);
            AnimationDisableControl(SpinButton);
            AnimationHideControl(StopButton);
            AnimationDisableControl(AutoSpinButton);
            AnimationDisableControl(GetCreditsButton);

            yield return new WaitForSeconds(0f);

            CountFreeGame = GetCountFreeGame();
            SetQtyFreeGameText();

            ShowPanelFreeGame();

            foreach (var background in BackgroundFreeGameImage)
            {
                background.GetComponent<Renderer>().material.DOColor(new Color(143f/255f, 143f/255f, 143f/255, 1f), 1.5f);
            }


            PlaySoundBackgroundBonusGame();

            AnimationEnableControl(SpinButton);
            AnimationEnableControl(AutoSpinButton);
            AnimationEnableControl(GetCreditsButton);

        }


        if (AutoSpinMode == true)
        {
            StartCoroutine(PressSpinButtonCoroutine());
        }
    }

    /// <summary>
    /// Runs after every free-spin turn and clears the win visuals. When no free spins remain it
    /// ends the round: it leaves free-game mode, pays LastWin and re-enables the bet controls. It
    /// also shows the end menu with FeatureWin and QtyFreeGamesPlayed, restores the background
    /// colour, requests an interstitial and stops auto mode. It then re-enables spinning and, after
    /// 1 s, continues auto play if auto mode is still on.
    /// </summary>
    IEnumerator AnimatedFreeGameSymbols()
    {
        slot.refs.lines.hideLines();
        ClearList(AnimationList);
        ClearList(LineBackList);
        ClearList(BackSymbolList);
        slot.refs.wins.pauseWins();

        AnimationDisableControl(SpinButton);
        AnimationDisableControl(AutoSpinButton);
        AnimationDisableControl(GetCreditsButton);

        if (WinSymbolIndex != -1 && CountFreeGame == 0)
        {
            slot.refs.lines.hideLines();
            ClearList(AnimationList);
            ClearList(LineBackList);
            ClearList(BackSymbolList);
            slot.refs.wins.pauseWins();



            HidePanelFreeGame();


            AnimationEnableControl(BetPerLinePlusButton);
            AnimationEnableControl(MaxBetButton);
            AnimationEnableControl(BetPerLineMinusButton);
            AnimationEnableControl(LinePlusButton);
            AnimationEnableControl(LineMinusButton);

            WinSymbolIndex = -1;

            if (LastWin != 0)
            {
                Credits = Credits + LastWin;
                LastWin = 0;
                SetLastWinText();
                SetCreditsText();
                SetStatusMultiply2XButton(false);
            }

            if (MenuFreeGamePrefab != null)
            {
                NeedStartFreeGame = false;
                ShowedFreeGameMenu = Instantiate(MenuFreeGamePrefab, new Vector3(0, 0f, 0), Quaternion.Euler(new Vector3(0f, 0f, 0f))) as GameObject;
                ShowedFreeGameMenu.transform.SetParent(transform.parent);
                ShowedFreeGameMenu.transform.localPosition = new Vector3(-0.05f, -5f, 0f);
                ShowedFreeGameMenu.transform.localScale = new Vector3(1f, 1f, 1f);
                ShowedFreeGameMenu.GetComponent<Renderer>().sortingOrder = 12;

                MenuFreeGameScript freegamescript = ShowedFreeGameMenu.GetComponent<MenuFreeGameScript>();
                if (freegamescript != null)
                {
                    freegamescript.SetTextEndGame(FeatureWin, QtyFreeGamesPlayed);
                }

                StopSoundBackgroundBonusGame();



                PlayAudioClipShot(SoundEndFreeGame);
                ShowedFreeGameMenu.transform.DOLocalMoveY(0.11f, 0.75f);

                foreach (var background in BackgroundFreeGameImage)
                {
                    background.GetComponent<Renderer>().material.DOColor(new Color(1f, 1f, 1f, 1f), 1.5f);
                }

                FeatureWin = 0;

                if (AdsSystem_Manager.Instance != null)
                {
                    AdsSystem_Manager.Instance.ShowInterstitial(AdsSystem_Manager.EnumPlaceInterstitial.WinFreeGame);
                }

                if (AutoSpinMode == true)
                {
                    AutoSpinMode = false;
                    AnimationShowControl(AutoSpinButton);
                    AnimationHideControl(StopAutoSpinButton);
                }
            }



        }

        AnimationEnableControl(SpinButton);
        AnimationEnableControl(AutoSpinButton);

        AnimationEnableControl(PayTableButton);



        // After a round ends, LastWin is already 0 here, so the TAKE offer appears only for wins
        // during the round.
        if (LastWin != 0 && AutoSpinMode == false)
        {
            SetStatusMultiply2XButton(true);
        }

        yield return new WaitForSeconds(1f);

        if (AutoSpinMode == true)
        {
            StartCoroutine(PressSpinButtonCoroutine());
        }
    }

    /// <summary>
    /// Slides the end-of-round menu down over 0.5 s and destroys it after 0.6 s, so the tween
    /// finishes before the object goes away. It also sets WinSymbolIndex back to the base-game
    /// value of -1.
    /// </summary>
    IEnumerator HideFreeGameMenu()
    {
        ShowedFreeGameMenu.transform.DOLocalMoveY(-5f, 0.5f);
        yield return new WaitForSeconds(0.6f);
        DestroyObject(ShowedFreeGameMenu);
        ShowedFreeGameMenu = null;
        WinSymbolIndex = -1;
    }

    /// <summary>
    /// Free spins per scatter count: 3 gives 10, 4 gives 15, 5 gives 25, and any other count gives
    /// 0.
    /// </summary>
    int GetCountFreeGame()
    {
        if (QtyScatterWin == 5)
        {
            return 25;
        }
        else if (QtyScatterWin == 4)
        {
            return 15;
        }
        else if (QtyScatterWin == 3)
        {
            return 10;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Destroys every object in the list and empties it. Win visuals are dropped this way between
    /// spins and before overlays open.
    /// </summary>
    public void ClearList(List<GameObject> AList)
    {
        for (int i = 0; i < AList.Count;i ++)
        {
            GameObject item = AList[i];
            DestroyObject(item);
        }
        AList.Clear();
    }

    /// <summary>
    /// Length comes from an AnimLengthScript on the object: 1 s when there is none, 0 for a null
    /// object.
    /// </summary>
    float GetAnimLength(GameObject Animation)
    {
        if (Animation == null)
        {
            return 0f;
        }

        float AnimLength = 1f;
        AnimLengthScript script = Animation.GetComponent<AnimLengthScript>();
        if (script != null)
        {
            AnimLength = script.AnimLength;
        }

        return AnimLength;
    }

    /// <summary>
    /// Adds the payout label on top of a win box at sorting order 102, above the box's 101.
    /// Bonus-set wins, marked by line number -2, get no label.
    /// </summary>
    void CreateWinFrameSmall(GameObject Parent, int Score, int LineNumber)
    {
        if (LineNumber == -2)
        {
            return;
        }

        WinFrameSmallInstantiate = null;
        WinFrameSmallInstantiate = Instantiate(WinFrameSmallPrefab[0], new Vector3(0, 0f, 0), Quaternion.Euler(new Vector3(0f, 0f, 0f))) as GameObject;
        if (WinFrameSmallInstantiate != null)
        {
            WinFrameSmallInstantiate.transform.SetParent(Parent.transform);
            WinFrameSmallInstantiate.transform.localPosition = new Vector3(-0.268f, 0.653f, 0);
            WinFrameSmallInstantiate.transform.localScale = new Vector3(1f, 1f, 1f);
            WinFrameSmallInstantiate.GetComponent<Renderer>().sortingOrder = 102;


            WimFrameSmallScript script = WinFrameSmallInstantiate.GetComponent<WimFrameSmallScript>();
            if (script != null)
            {
                script.SetScoreText(Score.ToString());
            }

            WinFrameSmallInstantiate = null;
        }
    }

    void CreateLineNumFrame(GameObject Parent, int LineNumber)
    {
        WinFrameSmallInstantiate = null;
        string TextLine = "Line " + (LineNumber + 1).ToString();

        if (LineNumber == -1)
        {
            TextLine = "Scatter";
        }

        if (LineNumber == -2)
        {
            TextLine = "Bonus";
        }

        WinFrameSmallInstantiate = Instantiate(WinFrameSmallPrefab[0], new Vector3(0, 0f, 0), Quaternion.Euler(new Vector3(0f, 0f, 0f))) as GameObject;
        if (WinFrameSmallInstantiate != null)
        {
            WinFrameSmallInstantiate.transform.SetParent(Parent.transform);
            WinFrameSmallInstantiate.transform.localPosition = new Vector3(-0.95f, 0f, 0);
            WinFrameSmallInstantiate.transform.localScale = new Vector3(1f, 1f, 1f);
            WinFrameSmallInstantiate.GetComponent<Renderer>().sortingOrder = 101;

            WimFrameSmallScript script = WinFrameSmallInstantiate.GetComponent<WimFrameSmallScript>();
            if (script != null)
            {
                script.SetFontSize(13);
                script.SetScoreText(TextLine);
            }

            WinFrameSmallInstantiate = null;
        }
    }

    

    /// <summary>
    /// Draws a box around one winning symbol and records it in LineBackList. Wins from set 9 are
    /// labelled as line -2, shown as "Bonus". The first symbol of a line gets the caption, and the
    /// payout label is added only during the first display loop.
    /// </summary>
    void CreateWinFrame(GameObject Parent, int LineNumber, int Winpaid, bool isFirstLoop, bool isFirstSymbol, int SetIndex)
    {
        WinFrameInstantiate = Instantiate(WinBoxPrefab[0], new Vector3(0, 0f, 0), Quaternion.Euler(new Vector3(0f, 0f, 0f))) as GameObject;
        if (WinFrameInstantiate != null)
        {
            WinFrameInstantiate.transform.SetParent(Parent.transform);
            WinFrameInstantiate.transform.localPosition = new Vector3(0, 0f, 0);
            WinFrameInstantiate.transform.localScale = new Vector3(1.05f, 1.05f, 1f);
            WinFrameInstantiate.GetComponent<Renderer>().sortingOrder = 101;
            LineBackList.Add(WinFrameInstantiate);

            int LineNumberFinal = LineNumber;
            if (SetIndex == 9)
            {
                LineNumberFinal = -2;
            }

            if (isFirstLoop == true && isFirstSymbol == true)
            {
                CreateWinFrameSmall(WinFrameInstantiate, Winpaid, LineNumberFinal);
            }

            if (isFirstSymbol == true)
            {
                CreateLineNumFrame(WinFrameInstantiate, LineNumberFinal);
            }

            WinFrameInstantiate = null;
        }
    }

    /// <summary>
    /// Places the row-specific back frame behind a winning symbol at sorting order 15, under the
    /// animation at 16. It stores the frame on the SlotSymbol and tints it grey in free-game mode.
    /// Symbols outside the visible rows get no frame.
    /// </summary>
    void CreateBackFrame(GameObject Parent)
    {
        CalcWinLineAndWinReel(Parent);
        if (WinReel != -1 && WinLine != -1)
        {
            WinFrameInstantiate = Instantiate(BackFramePoints[WinLine], new Vector3(0, 0f, 0), Quaternion.Euler(new Vector3(0f, 0f, 0f))) as GameObject;
            WinFrameInstantiate.transform.SetParent(Parent.transform);
            WinFrameInstantiate.transform.localPosition = new Vector3(0, 0f, 0);
            WinFrameInstantiate.transform.localScale = new Vector3(1f, 1f, 1f);
            WinFrameInstantiate.GetComponent<Renderer>().sortingOrder = 15;
            BackSymbolList.Add(WinFrameInstantiate);
            Parent.GetComponent<SlotSymbol>().BackFrame = WinFrameInstantiate;

            if (WinSymbolIndex != -1)
            {
                WinFrameInstantiate.GetComponent<Renderer>().material.color = new Color(143f / 255f, 143f / 255f, 143f / 255, 1f);
            }

            WinFrameInstantiate = null;
        }
    }

    /// <summary>
    /// Picks the symbol's win sound for a line length of 1 to 5; any other length gives null.
    /// </summary>
    AudioClip GetAudioBySymbol(SlotSymbol slotSymbol, int QtyWin)
    {
        if (QtyWin == 1)
        {
            return slotSymbol.SoundWin1;
        }
        if (QtyWin == 2)
        {
            return slotSymbol.SoundWin2;
        }
        if (QtyWin == 3)
        {
            return slotSymbol.SoundWin3;
        }
        if (QtyWin == 4)
        {
            return slotSymbol.SoundWin4;
        }
        if (QtyWin == 5)
        {
            return slotSymbol.SoundWin5;
        }

        return null;
    }

    /// <summary>
    /// Locates a symbol object among the visible rows of every reel. WinReel is the 0-based reel,
    /// and WinLine is the row counted from the first visible row, so 0 is the top. The break leaves
    /// only the row loop, so the remaining reels are still scanned.
    /// </summary>
    void CalcWinLineAndWinReel(GameObject CheckSymbol)
    {
        WinReel = -1;
        WinLine = -1;



        for (int reelIndex = 0; reelIndex < Slot.ReelCount; reelIndex++)
        {
            SlotReel reel = slot.reels[reelIndex];
            for (int i = Slot.FirstRowInView; i <= Slot.LastRowInView; i++)
            {
                GameObject symbol = reel.symbols[i];
                if (symbol == CheckSymbol)
                {
                    WinReel = reelIndex;
                    WinLine = i - Slot.FirstRowInView;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Blocks the controls through BonusGameRunning, pays the pending win, shows the start dialog
    /// at sorting order 110 and hands over to RunBonusGameAfterDialog.
    /// </summary>
    void RunBonusGame()
    {
        BonusGameRunning = true;

        Credits = Credits + LastWin;
        LastWin = 0;

        SetLastWinText();
        SetCreditsText();



        StartBonusGameDialogInstance = Instantiate(StartBonusGameDialog, new Vector3(0, 0f, 0), Quaternion.Euler(new Vector3(0f, 0f, 0f))) as GameObject;
        StartBonusGameDialogInstance.transform.SetParent(transform.parent);
        StartBonusGameDialogInstance.transform.localPosition = new Vector3(-0.05f, 0.13f, 0);
        StartBonusGameDialogInstance.transform.localScale = new Vector3(1f, 1f, 1f);
        StartBonusGameDialogInstance.GetComponent<SpriteRenderer>().sortingOrder = 110;

        StartCoroutine(RunBonusGameAfterDialog());
    }

    /// <summary>
    /// Switches to the bonus music and keeps the dialog up for 3 s. It then replaces the dialog
    /// with the bonus game and starts it through BonusGameScript.RunBonusGame.
    /// </summary>
    IEnumerator RunBonusGameAfterDialog()
    {


        StopSoundBackground();
        PlaySoundBackgroundBonusGame();
        PlayAudioClipShot(SoundStartBonusGame);
        



        yield return new WaitForSeconds(3f);

        
        DestroyObject(StartBonusGameDialogInstance);
        StartBonusGameDialogInstance = null;

        BonusGameInstance = Instantiate(BonusGamePrefab, new Vector3(0, 0f, 0), Quaternion.Euler(new Vector3(0f, 0f, 0f))) as GameObject;
        BonusGameInstance.transform.SetParent(transform.parent);
        BonusGameInstance.transform.localPosition = new Vector3(-0.05f, 0.13f, 0);
        BonusGameInstance.transform.localScale = new Vector3(1f, 1f, 1f);
        BonusGameScript script = BonusGameInstance.GetComponent<BonusGameScript>();
        script.RunBonusGame();
    }

    /// <summary>
    /// Ends the bonus game. It adds the game's TotalWinScores to Credits, destroys the instance,
    /// requests an interstitial and unlocks spinning, and turns auto mode off. It reads
    /// BonusGameInstance, so it must run while that instance still exists.
    /// </summary>
    public void BonusGameCompleted()
    {
        BonusGameRunning = false;
        Credits = Credits + BonusGameInstance.GetComponent<BonusGameScript>().TotalWinScores;
        LastWin = 0;
        SetLastWinText();
        SetCreditsText();
        DestroyObject(BonusGameInstance);
        BonusGameInstance = null;

        if (AdsSystem_Manager.Instance != null)
        {
            AdsSystem_Manager.Instance.ShowInterstitial(AdsSystem_Manager.EnumPlaceInterstitial.WinBonusGame);
        }

        SetStatusMultiply2XButton(false);
        AnimationEnableControl(PayTableButton);
        AnimationEnableControl(SpinButton);

        if (AutoSpinMode == true)
        {
            AutoSpinMode = false;
            AnimationShowControl(AutoSpinButton);
            AnimationHideControl(StopAutoSpinButton);
        }
    }

    /// <summary>
    /// Turns every combination of visible rows across five reels into a payline, so three visible
    /// rows give 3^5 = 243 lines, such as [r,r,r,r,r] for each row r. It then sets linesPlayed to
    /// that count and rebuilds the line renderers.
    /// </summary>
    void BuildLines()
    {
        slot.lines.Clear();
        for (int rowOnReel1 = Slot.FirstRowInView; rowOnReel1 <= Slot.LastRowInView; rowOnReel1++)
        {
            for (int rowOnReel2 = Slot.FirstRowInView; rowOnReel2 <= Slot.LastRowInView; rowOnReel2++)
            {
                for (int rowOnReel3 = Slot.FirstRowInView; rowOnReel3 <= Slot.LastRowInView; rowOnReel3++)
                {
                    for (int rowOnReel4 = Slot.FirstRowInView; rowOnReel4 <= Slot.LastRowInView; rowOnReel4++)
                    {
                        for (int rowOnReel5 = Slot.FirstRowInView; rowOnReel5 <= Slot.LastRowInView; rowOnReel5++)
                        {
                            LinesWrapper lineWrapper = new LinesWrapper();
                            lineWrapper.positions = new List<int>();
                            lineWrapper.positions.Add(rowOnReel1);
                            lineWrapper.positions.Add(rowOnReel2);
                            lineWrapper.positions.Add(rowOnReel3);
                            lineWrapper.positions.Add(rowOnReel4);
                            lineWrapper.positions.Add(rowOnReel5);
                            slot.lines.Add(lineWrapper);
                        }
                    }
                }
            }
        }

        slot.refs.credits.linesPlayed = slot.lines.Count;

        SetCountLinesText();

        // The old line container is destroyed and the renderer list cleared before createPaylines,
        // so the renderers match the new line set.
        DestroyObject(slot.refs.lines.lineContainer);
        slot.refs.lines.lineRenderers.Clear();
        slot.refs.lines.createPaylines();
    }
}
