// The three scenes as the editor would have laid them out, built from code: objects, tags,
// components and the fields set in the inspector. Art is blank placeholders, sounds named clips.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each scene is registered as a builder method under its name. The names must match the
    /// strings compared elsewhere, such as MainMenuScene for play and GameScene for the load it
    /// triggers.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene("FirstScene", BuildFirstScene);
        EngineHost.RegisterScene("MainMenuScene", BuildMainMenuScene);
        EngineHost.RegisterScene("GameScene", BuildGameScene);
    }

    // Boot: FirstSceneScript, the ad manager (kept across scenes by its Awake), ManagerSingleton.
    static void BuildFirstScene()
    {
        // Object is the helper defined below, not UnityEngine.Object: it creates a named
        // GameObject under an optional parent.
        Object("FirstScene", null).AddComponent<FirstSceneScript>();

        // AppLovin's events come to this object by name: the name must stay unique.
        GameObject ads = Object("AdsSystem_Manager", null);
        // All four ad components share this one object, so anything sent to that object by name
        // reaches every one of them.
        ads.AddComponent<AdsSystem_ManagerParse>();
        ads.AddComponent<GameSparksController>();
        ads.AddComponent<AppLovinController>();
        ads.AddComponent<AdsSystem_Manager>();

        // ManagerSingleton gets its own root object.
        Object("ManagerSingleton", null).AddComponent<ManagerSingleton>();
    }

    static void BuildMainMenuScene()
    {
        GameObject canvas = Object("Canvas", null);
        // MainMenuScene turns the cross-company logo on and manual cross-game refresh off;
        // GameScene passes the opposite pair.
        AddAdsSceneManager(canvas, AdsSceneManager.EnumMenuType.MainMenu, true, false);

        // Screen leaves this panel's Text out of the texts section; only the ads command prints
        // it.
        GameObject panel = Object("AdsDebugPanel", canvas);
        AdsDebugScript debug = panel.AddComponent<AdsDebugScript>();
        debug.DebugLabel = Object("AdsDebugText", panel).AddComponent<Text>();

        // These two objects are scene roots, outside the Canvas.
        Object("StartAppBackPlugin", null).AddComponent<StartAppBackPlugin>();
        Object("FixChartboost", null).AddComponent<FixChartboost>();

        Text title = Object("TitleText", canvas).AddComponent<Text>();
        title.text = "SLOTS";
        // Nothing in src/ handles PLAY: the start's `play` loads GameScene.
        AddButton(canvas, "PlayButton", "PLAY");
        AddButton(canvas, "ExitButton", "EXIT");
    }

    static void BuildGameScene()
    {
        // SlotMachine holds the slot engine and the backgrounds, and Canvas holds the UI. Both are
        // scene roots.
        GameObject root = Object("SlotMachine", null);
        GameObject canvas = Object("Canvas", null);

        // The slot engine first: SlotManagerScript.Start reads slot.refs.
        GameObject manager = Object("SlotManager", root);
        // Commands.SlotScript and Screen find this object by this tag; without it, every slot
        // command reports that there is no slot machine.
        manager.tag = "SlotManager";
        // The slot engine is added before SlotManagerScript, so the Slot component that Screen
        // reads from this object is already there.
        SlotPrefabs.AddSlotEngine(manager);
        // Six sources with priorities 128 and 130 to 134. The 130 source has no clip. The three
        // background sources loop; the spin and clock sources do not.
        AddSource(manager, 128, "spin", false);
        AddSource(manager, 130, null, false);
        AddSource(manager, 131, "background_free_game", true);
        AddSource(manager, 132, "clock_tick", false);
        AddSource(manager, 133, "background", true);
        AddSource(manager, 134, "background_free_game_2", true);

        // Added after the engine and the six audio sources, so they are already on the object.
        SlotManagerScript s = manager.AddComponent<SlotManagerScript>();
        s.Canvas = canvas;

        s.CreditsText = AddText(canvas, "CreditsText", "0");
        s.CountLinesText = AddText(canvas, "CountLinesText", "0");
        s.TotalBetText = AddText(canvas, "TotalBetText", "0");
        s.BetPerLineText = AddText(canvas, "BetPerLineText", "0");
        s.CurrentStatusText = AddText(canvas, "CurrentStatusText", "");
        s.LastWinText = AddText(canvas, "LastWinText", "0");

        // Free-game panels wait off screen; ShowPanelFreeGame slides them in.
        s.PanelFreeGame = Object("PanelFreeGame", canvas).AddComponent<Image>();
        // An x of -800 and an x of 900 put the two panels past opposite sides of the canvas.
        s.PanelFreeGame.rectTransform.localPosition = new Vector3(-800f, 0f, 0f);
        s.PanelFreeGameSec = Object("PanelFreeGameSec", canvas).AddComponent<Image>();
        s.PanelFreeGameSec.rectTransform.localPosition = new Vector3(900f, 0f, 0f);
        // QtyFreeGameText is a child of PanelFreeGame, so it moves with that panel.
        s.QtyFreeGameText = AddText(s.PanelFreeGame.gameObject, "QtyFreeGameText", "0");

        s.GetCreditsButton = AddButton(canvas, "GetCreditsButton", "GET CREDITS");
        s.SpinButton = AddButton(canvas, "SpinButton", "SPIN");
        // lastLabel holds the Text that the AddButton call just above made for SpinButton, so it
        // must be read before any later AddButton call replaces it.
        s.SpinButtonText = lastLabel;
        s.StopButton = AddButton(canvas, "StopButton", "STOP");
        // STOP and SOUND ON start hidden. Click refuses hidden buttons, so "stop" and "soundon"
        // report that the click does nothing until the game shows them.
        s.StopButton.gameObject.SetActive(false);
        s.LinePlusButton = AddButton(canvas, "LinePlusButton", "LINES +");
        s.LineMinusButton = AddButton(canvas, "LineMinusButton", "LINES -");
        s.BetPerLinePlusButton = AddButton(canvas, "BetPerLinePlusButton", "BET +");
        s.BetPerLineMinusButton = AddButton(canvas, "BetPerLineMinusButton", "BET -");
        s.MaxBetButton = AddButton(canvas, "MaxBetButton", "MAX BET");
        s.PayTableButton = AddButton(canvas, "PayTableButton", "PAY TABLE");
        s.AutoSpinButton = AddButton(canvas, "AutoSpinButton", "AUTO");
        s.StopAutoSpinButton = AddButton(canvas, "StopAutoSpinButton", "STOP AUTO");
        s.Multiply2XButton = AddButton(canvas, "Multiply2XButton", "2X");
        s.SoundOnButton = AddButton(canvas, "SoundOnButton", "SOUND ON");
        s.SoundOnButton.gameObject.SetActive(false);
        s.SoundOffButton = AddButton(canvas, "SoundOffButton", "SOUND OFF");
        // MenuButton and ExitButton are not stored on SlotManagerScript. The menu command calls
        // PressMenuButton, and exit goes through AdsSceneManager.
        AddButton(canvas, "MenuButton", "MENU");
        AddButton(canvas, "ExitButton", "EXIT");

        // Clips are created from names only.
        s.SoundButtonClick = new AudioClip("button_click");
        s.SoundOneSpinCompleted = new AudioClip("reel_stop");
        s.SoundMoney = new AudioClip("money");
        s.SoundCardMove = new AudioClip("card_move");
        s.SoundStartFreeGame = new AudioClip("start_free_game");
        s.SoundEndFreeGame = new AudioClip("end_free_game");
        s.SoundStartAutoGame = new AudioClip("start_auto");
        s.SoundStopAutoGame = new AudioClip("stop_auto");
        s.SoundStartBonusGame = new AudioClip("start_bonus_game");
        s.ProcScatter1 = new AudioClip("scatter_1");
        s.ProcScatter2 = new AudioClip("scatter_2");
        s.ProcScatter3 = new AudioClip("scatter_3");
        s.ProcScatter4 = new AudioClip("scatter_4");
        s.ProcScatter5 = new AudioClip("scatter_5");

        s.PayTablePrefab = MiniGamePrefabs.PayTable();
        s.MultipleGamePrefab = MiniGamePrefabs.DoubleUp();
        s.MenuFreeGamePrefab = MiniGamePrefabs.FreeGameEnd();
        // Single-element prefab arrays, except BackFramePoints, which holds the top, middle and
        // bottom frame sprites.
        s.WinBoxPrefab = new[] { Sprite("WinBox") };
        s.WinFrameSmallPrefab = new[] { WinFrameSmall() };
        s.BackFramePoints = new[] { Sprite("BackFrameTop"), Sprite("BackFrameMiddle"), Sprite("BackFrameBottom") };
        // Both backgrounds are children of SlotMachine; the loop below gives each a
        // SpriteRenderer.
        s.BackgroundFreeGameImage = new[] { Object("Background", root), Object("ReelsBackground", root) };
        foreach (GameObject background in s.BackgroundFreeGameImage)
        {
            background.AddComponent<SpriteRenderer>();
        }

        // Made with new GameObject and no parent, then turned into a prefab; only the returned
        // prefab is stored.
        GameObject dialog = new GameObject("StartBonusGameDialog");
        dialog.AddComponent<SpriteRenderer>();
        TextMeshChild(dialog, "StartBonusGameText").text = "BONUS GAME";
        s.StartBonusGameDialog = EngineHost.Prefab(dialog);
        s.BonusGamePrefab = BonusGame();

        // Added after all the game UI, so CrossGameRoot is created as the last child of Canvas.
        AddAdsSceneManager(canvas, AdsSceneManager.EnumMenuType.GamePlay, false, true);
    }

    // AdsSceneManager tagged SceneManager, with its banner roots and the banner prefab.
    static GameObject AddAdsSceneManager(GameObject canvas, AdsSceneManager.EnumMenuType type, bool crossCompany, bool manualRefresh)
    {
        // Each menu scene gets one root object named and tagged SceneManager;
        // Commands.SceneManagerScript looks it up by that tag.
        GameObject obj = Object("SceneManager", null);
        obj.tag = "SceneManager";
        AdsSceneManager m = obj.AddComponent<AdsSceneManager>();
        m.MenuType = type;
        m.ShowCrossCompany = crossCompany;
        m.ManualRefreshCrossGame = manualRefresh;
        m.AdsRootCrossGameObject = Object("CrossGameRoot", canvas);
        // When crossCompany is false, AdsRootCrossCompanyObject is left unset, so GameScene gets
        // no logo root.
        if (crossCompany)
        {
            m.AdsRootCrossCompanyObject = Object("CrossCompanyRoot", canvas);
        }
        // Each call builds its own banner prefab, so the two scenes do not share one.
        m.CrossGameBannerPrefab = CrossGameBanner();
        return obj;
    }

    // "CrossGameBanner": RawImage (the banner) with a RawImage child "AnimationImage".
    static GameObject CrossGameBanner()
    {
        GameObject root = Object("CrossGameBanner", null);
        CrossGameBanner banner = root.AddComponent<CrossGameBanner>();
        banner.BannerImage = root.AddComponent<RawImage>();
        banner.AnimationImage = Object("AnimationImage", root).AddComponent<RawImage>();
        // Adding RawImage gives the root a RectTransform, which is read back here into the
        // banner's field.
        banner.RectTransform = root.GetComponent<RectTransform>();
        // Screen skips any Button that also has CrossGameBanner and lists those objects under
        // banners instead.
        root.AddComponent<Button>();
        return EngineHost.Prefab(root);
    }

    // "WinFrameSmall": Renderer + WimFrameSmallScript; child "ScoreText" (MeshRenderer + TextMesh).
    static GameObject WinFrameSmall()
    {
        GameObject root = new GameObject("WinFrameSmall");
        root.AddComponent<SpriteRenderer>();
        // The ScoreText field takes the child's GameObject, not its TextMesh.
        root.AddComponent<WimFrameSmallScript>().ScoreText = TextMeshChild(root, "ScoreText").gameObject;
        return EngineHost.Prefab(root);
    }

    // "BonusGame": BonusGameScript, "SpawnCellRoot", "Girl_1".."Girl_4", a result frame prefab.
    static GameObject BonusGame()
    {
        GameObject root = new GameObject("BonusGame");
        root.AddComponent<SpriteRenderer>();
        BonusGameScript b = root.AddComponent<BonusGameScript>();
        // SpawnCellRoot starts empty. The cell command and Screen read the BonusOneCellScript
        // children placed under it, in child order.
        b.SpawnCellRoot = Object("SpawnCellRoot", root);

        GameObject cell = new GameObject("BonusCell");
        cell.AddComponent<SpriteRenderer>();
        cell.AddComponent<BonusOneCellScript>();
        // All bonus cells come from this one prefab.
        b.OneCellPrefab = EngineHost.Prefab(cell);

        GameObject[] girls = new GameObject[4];
        // Girl_1 to Girl_4 are children of the bonus root and are assigned from indices 0 to 3.
        for (int i = 0; i < 4; i++)
        {
            girls[i] = Object("Girl_" + (i + 1), root);
            girls[i].AddComponent<SpriteRenderer>();
        }
        b.Girl_1_Object = girls[0];
        b.Girl_2_Object = girls[1];
        b.Girl_3_Object = girls[2];
        b.Girl_4_Object = girls[3];

        // Twelve sprite prefabs: an idle, a current and a win sprite for each of the four girls.
        b.AnimGirl_1_refab = Sprite("AnimGirl_1");
        b.AnimGirl_2_refab = Sprite("AnimGirl_2");
        b.AnimGirl_3_refab = Sprite("AnimGirl_3");
        b.AnimGirl_4_refab = Sprite("AnimGirl_4");
        b.AnimCurrentGirl_1_refab = Sprite("AnimCurrentGirl_1");
        b.AnimCurrentGirl_2_refab = Sprite("AnimCurrentGirl_2");
        b.AnimCurrentGirl_3_refab = Sprite("AnimCurrentGirl_3");
        b.AnimCurrentGirl_4_refab = Sprite("AnimCurrentGirl_4");
        b.AnimWinGirl_1_refab = Sprite("AnimWinGirl_1");
        b.AnimWinGirl_2_refab = Sprite("AnimWinGirl_2");
        b.AnimWinGirl_3_refab = Sprite("AnimWinGirl_3");
        b.AnimWinGirl_4_refab = Sprite("AnimWinGirl_4");

        GameObject frame = new GameObject("FrameWin");
        frame.AddComponent<SpriteRenderer>();
        BonusWinScript win = frame.AddComponent<BonusWinScript>();
        // The three result texts are TextMesh children, assigned to the fields as GameObjects.
        win.MultipleText = TextMeshChild(frame, "MultipleText").gameObject;
        win.TotalBetText = TextMeshChild(frame, "TotalBetText").gameObject;
        win.TotalWinText = TextMeshChild(frame, "TotalWinText").gameObject;
        b.FrameWinPrefab = EngineHost.Prefab(frame);

        b.SoundEndBonusGame = new AudioClip("end_bonus_game");
        b.SoundShowedCells = new AudioClip("showed_cells");
        b.SoundClickCell = new AudioClip("click_cell");
        b.SoundOpenCell = new AudioClip("open_cell");
        return EngineHost.Prefab(root);
    }

    /// <summary>
    /// A null parent leaves the object at the scene root.
    /// </summary>
    static GameObject Object(string name, GameObject parent)
    {
        GameObject obj = new GameObject(name);
        if (parent != null)
        {
            obj.transform.SetParent(parent.transform);
        }
        return obj;
    }

    // A placeholder sprite prefab.
    static GameObject Sprite(string name)
    {
        GameObject obj = new GameObject(name);
        obj.AddComponent<SpriteRenderer>();
        return EngineHost.Prefab(obj);
    }

    static Text AddText(GameObject parent, string name, string value)
    {
        Text text = Object(name, parent).AddComponent<Text>();
        text.text = value;
        return text;
    }

    static TextMesh TextMeshChild(GameObject parent, string name)
    {
        GameObject obj = Object(name, parent);
        obj.AddComponent<MeshRenderer>();
        return obj.AddComponent<TextMesh>();
    }

    /// <summary>
    /// The label Text from the most recent AddButton call; only BuildGameScene reads it, for
    /// SpinButtonText.
    /// </summary>
    static Text lastLabel;

    // A button named after its field, with its label in a child Text "<name>Label".
    static Button AddButton(GameObject parent, string name, string label)
    {
        GameObject obj = Object(name, parent);
        obj.AddComponent<Image>();
        Button button = obj.AddComponent<Button>();
        // SpinButton gets a child named SpinButtonLabel. Screen hides Texts whose parent has a
        // Button and prints them in brackets after that button instead.
        lastLabel = AddText(obj, name + "Label", label);
        return button;
    }

    static void AddSource(GameObject obj, int priority, string clip, bool loop)
    {
        AudioSource source = obj.AddComponent<AudioSource>();
        // AudioSource priority runs from 0 (most important) to 256 (least); 128 is the default.
        source.priority = priority;
        source.loop = loop;
        // A null clip leaves the source without a clip.
        if (clip != null)
        {
            source.clip = new AudioClip(clip);
        }
    }
}
