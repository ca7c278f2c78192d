// The start's commands: each turns into the click or key a player would give,
// runs the frames that follow and returns the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// Do returns this text for any command it does not recognise, so a new command added to the
    /// switch or to GameButtons must also be listed here to be shown to the player.
    /// </summary>
    public const string Help = "commands: wait S, screen, quit, play, spin, stop, auto, autostop, lines+, lines-, "
        + "bet+, bet-, maxbet, paytable, 2x, soundon, soundoff, menu, close, card N, cell N, exit, back, banner, logo, ads";

    // Seconds of game time run after a click, so that its result shows.
    const float AfterClick = 0.1f;

    /// <summary>
    /// Makes Scenes.Register run once per process. The flag is static and is never cleared, while
    /// the engine host is reset on every Start call.
    /// </summary>
    static bool registered;

    // Game buttons: command, button object's name, the SlotManagerScript handler it calls.
    static readonly Dictionary<string, (string button, Action<SlotManagerScript> press)> GameButtons =
        new Dictionary<string, (string, Action<SlotManagerScript>)>
    {
        // Keys are matched against the lowercased first word, so they must stay lowercase. Click
        // checks the named button is found, active and interactable, then calls the handler on
        // SlotManagerScript directly rather than through the Button.
        ["spin"] = ("SpinButton", s => s.PressSpinButton()),
        ["stop"] = ("StopButton", s => s.PressStopButton()),
        ["auto"] = ("AutoSpinButton", s => s.PressAutoSpinButton()),
        ["autostop"] = ("StopAutoSpinButton", s => s.PressStopAutoButton()),
        ["lines+"] = ("LinePlusButton", s => s.PressLinePlusButton()),
        ["lines-"] = ("LineMinusButton", s => s.PressLineMinusButton()),
        ["bet+"] = ("BetPerLinePlusButton", s => s.PressBetPerLinePlusButton()),
        ["bet-"] = ("BetPerLineMinusButton", s => s.PressBetPerLineMinusButton()),
        ["maxbet"] = ("MaxBetButton", s => s.PressMaxBetButton()),
        ["paytable"] = ("PayTableButton", s => s.PressPayTableButton()),
        ["2x"] = ("Multiply2XButton", s => s.Press2xButton()),
        ["soundon"] = ("SoundOnButton", s => s.PressSoundOnButton()),
        ["soundoff"] = ("SoundOffButton", s => s.PressSoundOffButton()),
        ["menu"] = ("MenuButton", s => s.PressMenuButton()),
    };

    /// <summary>
    /// Register runs before LoadScene asks for FirstScene by name. EngineHost.Reset runs on every
    /// call, including the first, and is followed by the load.
    /// </summary>
    public static void Start()
    {
        if (!registered)
        {
            Scenes.Register();
            registered = true;
        }
        EngineHost.Reset();
        EngineHost.LoadScene("FirstScene");
    }

    public static string Run(string line)
    {
        // A null separator array splits on any whitespace, and RemoveEmptyEntries drops runs of
        // it, so "  bet+   2 " gives the two words "bet+" and "2". A null line is treated as
        // empty.
        string[] words = (line ?? "").Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            // Blank input runs no frames and only reprints the screen.
            return Screen.Render();
        }
        // Only the command is lowercased; the argument keeps its case. Words after the second are
        // ignored, so "wait 2 x" waits 2 seconds.
        string command = words[0].ToLowerInvariant();
        string arg = words.Length > 1 ? words[1] : null;
        string note = Do(command, arg);
        // A note, when present, is printed on its own line above the rendered screen, for example
        // "bye" followed by the screen.
        return note == null ? Screen.Render() : note + "\n" + Screen.Render();
    }

    // Carries out one command; returns a note for the output, or null.
    static string Do(string command, string arg)
    {
        // Game buttons are checked before the switch, so a GameButtons key would hide a switch
        // case of the same name.
        if (GameButtons.TryGetValue(command, out var entry))
        {
            SlotManagerScript slot = SlotScript();
            if (slot == null)
            {
                return "no slot machine in this scene";
            }
            // The lambda captures the slot script found here; Click decides whether it is called.
            return Click(entry.button, () => entry.press(slot));
        }
        switch (command)
        {
            case "wait":
                // Invariant culture makes "0.5" parse the same on every machine, and
                // NumberStyles.Float also accepts forms like "1e1". A missing, unparseable or
                // negative value gives the usage note and runs no time.
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0)
                {
                    return "usage: wait S (seconds of game time)";
                }
                EngineHost.RunSeconds(seconds);
                return null;
            case "screen":
                // No frames are run; Run renders the current state.
                return null;
            case "quit":
                // Only returns a note; nothing here stops the command loop.
                return "bye";
            case "play":
                // The play command is refused in every scene except MainMenuScene, even where a
                // PlayButton exists.
                if (EngineHost.SceneName != "MainMenuScene")
                {
                    return "play: only from the main menu";
                }
                // The action passed to Click loads GameScene itself, but Click still requires
                // PlayButton to be found, active and interactable.
                return Click("PlayButton", () => Application.LoadLevel("GameScene"));
            case "exit":
                // Exit goes through the AdsSceneManager found by its tag, so it works in any scene
                // that has both that object and an ExitButton.
                AdsSceneManager manager = SceneManagerScript();
                if (manager == null)
                {
                    return "no exit button in this scene";
                }
                return Click("ExitButton", manager.ExitButtonPressed);
            case "back":
                // Sends an Escape key-up and advances the host one step, so scripts reading that
                // key see it. It does not go through Click, so no button is needed.
                EngineHost.PressKeyUp(KeyCode.Escape);
                EngineHost.Step(1);
                return null;
            case "close":
                return Close();
            case "card":
                return Card(arg);
            case "cell":
                return Cell(arg);
            case "banner":
            case "logo":
                // Banner and logo share one handler; the flag chooses which AdsSceneManager
                // instance is pressed.
                return Banner(command == "banner");
            case "ads":
                AdsDebugScript debug = Find<AdsDebugScript>();
                // The debug panel is built only in MainMenuScene, so in other scenes this note
                // says where to find it.
                if (debug == null || debug.DebugLabel == null)
                {
                    return "ads: the ad debug panel is in the main menu";
                }
                // TrimEnd drops trailing whitespace so the panel text ends right above the screen.
                return "ad debug panel:\n" + debug.DebugLabel.text.TrimEnd();
            default:
                return Help;
        }
    }

    // A click on the named button: does nothing unless the button is shown and interactable.
    static string Click(string buttonName, Action press)
    {
        // FindButton returns the first object in AllObjects with this exact name and a Button, so
        // two buttons with the same name resolve to whichever comes first.
        Button button = FindButton(buttonName);
        if (button == null)
        {
            return "no " + buttonName + " here";
        }
        // The checks run in order: not found, hidden (the object or a parent inactive), then not
        // interactable. Only when all three pass is the press run.
        if (!button.gameObject.activeInHierarchy)
        {
            return buttonName + " is hidden: the click does nothing";
        }
        if (!button.interactable)
        {
            return buttonName + " is disabled: the click does nothing";
        }
        // The press is invoked directly, then AfterClick (0.1 s) of game time runs, so effects
        // started by the press are visible in the next render.
        press();
        EngineHost.RunSeconds(AfterClick);
        return null;
    }

    // The close button of the open pay table or double-up.
    static string Close()
    {
        SlotManagerScript slot = SlotScript();
        // ShowedMiniGame holds the open pay table or double-up; the bonus game is kept elsewhere
        // and is not closed by this command.
        if (slot == null || slot.ShowedMiniGame == null)
        {
            return "close: no pay table or double-up is open";
        }
        // Only the first ButtonCloseMiniGameScript child is tried: every path through the loop
        // body returns on its first pass.
        foreach (ButtonCloseMiniGameScript close in Children<ButtonCloseMiniGameScript>(slot.ShowedMiniGame))
        {
            Button button = close.GetComponent<Button>();
            // A missing Button component still counts as clickable. The click is blocked only when
            // the object is inactive or when it has a Button that is not interactable.
            if (!close.gameObject.activeInHierarchy || (button != null && !button.interactable))
            {
                return "CloseButton is hidden or disabled: the click does nothing";
            }
            close.ButtonPressed();
            EngineHost.RunSeconds(AfterClick);
            return null;
        }
        return "close: the open game has no close button";
    }

    static string Card(string arg)
    {
        SlotManagerScript slot = SlotScript();
        GameObject game = slot != null ? slot.ShowedMiniGame : null;
        // The pay table also sits in ShowedMiniGame, so the MiniGame2xMultipleScript check stops
        // the card command from acting on it.
        if (game == null || game.GetComponent<MiniGame2xMultipleScript>() == null)
        {
            return "card: no double-up is open";
        }
        List<CardScript> cards = Children<CardScript>(game);
        // N is 1-based. With the five cards DoubleUp builds, "card 3" picks cards[2]. With no card
        // children the note reads "card N (1..0)" and every N is rejected.
        if (!int.TryParse(arg, out int n) || n < 1 || n > cards.Count)
        {
            return "usage: card N (1.." + cards.Count + ")";
        }
        // CardPressed is called directly; the card's active state is not checked here.
        cards[n - 1].CardPressed();
        EngineHost.RunSeconds(AfterClick);
        return null;
    }

    static string Cell(string arg)
    {
        SlotManagerScript slot = SlotScript();
        // The bonus game is read from BonusGameInstance, not from ShowedMiniGame.
        BonusGameScript bonus = slot != null && slot.BonusGameInstance != null ? slot.BonusGameInstance.GetComponent<BonusGameScript>() : null;
        if (bonus == null)
        {
            return "cell: no bonus game is open";
        }
        // Cells are taken in child order under SpawnCellRoot, which is the numbering Screen
        // prints, so "cell 2" is the second cell listed on screen.
        List<BonusOneCellScript> cells = Children<BonusOneCellScript>(bonus.SpawnCellRoot);
        if (!int.TryParse(arg, out int n) || n < 1 || n > cells.Count)
        {
            return "usage: cell N (1.." + cells.Count + ")";
        }
        // Sending OnMouseUp imitates the mouse release a player would give on that cell.
        cells[n - 1].gameObject.SendMessage("OnMouseUp");
        EngineHost.RunSeconds(AfterClick);
        return null;
    }

    static string Banner(bool crossGame)
    {
        AdsSceneManager manager = SceneManagerScript();
        // True reads CrossGameBannerInstantiate, false reads CrossCompanyInstantiate. A missing
        // manager leaves this null, which gives the "none on screen" note.
        GameObject shown = manager == null ? null : crossGame ? manager.CrossGameBannerInstantiate : manager.CrossCompanyInstantiate;
        if (shown == null || !shown.activeInHierarchy)
        {
            return (crossGame ? "banner" : "logo") + ": none on screen";
        }
        // Both instance fields are expected to be clones of the CrossGameBanner prefab built in
        // Scenes, which carries this component.
        shown.GetComponent<CrossGameBanner>().BannerPressed();
        EngineHost.RunSeconds(AfterClick);
        return null;
    }

    internal static SlotManagerScript SlotScript()
    {
        // Scenes sets the SlotManager tag only in GameScene, so this returns null in the other
        // scenes.
        GameObject obj = GameObject.FindGameObjectWithTag("SlotManager");
        return obj != null ? obj.GetComponent<SlotManagerScript>() : null;
    }

    internal static AdsSceneManager SceneManagerScript()
    {
        // MainMenuScene and GameScene both tag an AdsSceneManager object SceneManager; FirstScene
        // has none, so this returns null there.
        GameObject obj = GameObject.FindGameObjectWithTag("SceneManager");
        return obj != null ? obj.GetComponent<AdsSceneManager>() : null;
    }

    // The first live object's component of type T.
    internal static T Find<T>() where T : Component
    {
        // Objects are searched in EngineHost.AllObjects order, and only the first match is
        // returned, whether or not it is active.
        foreach (GameObject obj in EngineHost.AllObjects())
        {
            T c = obj.GetComponent<T>();
            if (c != null)
            {
                return c;
            }
        }
        return null;
    }

    static Button FindButton(string name)
    {
        foreach (GameObject obj in EngineHost.AllObjects())
        {
            // The name must match exactly, including case.
            if (obj.name == name && obj.GetComponent<Button>() != null)
            {
                return obj.GetComponent<Button>();
            }
        }
        return null;
    }

    // Components T on the direct children of root, in child order.
    internal static List<T> Children<T>(GameObject root) where T : Component
    {
        List<T> list = new List<T>();
        // A null root gives an empty list, so callers can pass a root that may be missing, such as
        // SpawnCellRoot.
        if (root == null)
        {
            return list;
        }
        // Enumerating a Transform visits only direct children, not grandchildren.
        foreach (Transform child in root.transform)
        {
            T c = child.GetComponent<T>();
            if (c != null)
            {
                list.Add(c);
            }
        }
        return list;
    }
}
