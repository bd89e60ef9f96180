// The host's scene builder: it builds, from plain GameObjects and the game's components, what the
// game's scenes would hold. This file is the core (the Game object, the objects that live across
// scenes, the UI of "combatScene"); each area adds its part through the partial hooks below.
using UnityEngine;

public static partial class SceneBuilder
{
    // Music tracks in StreamingAssets (blank placeholder Ogg files).
    const string MainMenuTrack = "MainMenu.ogg";
    const string ResultTrack = "Result.ogg";
    const string LaunchTrack = "Launch.ogg";
    /// <summary>
    /// BuildAudio hands all three names to BGMusic as one array, while the menu, result and launch
    /// tracks each go in as a single name.
    /// </summary>
    static readonly string[] ActionTracks = { "Action1.ogg", "Action2.ogg", "Action3.ogg" };

    /// <summary>
    /// An opaque orange-yellow (red 1, green 0.8, blue 0.2, alpha 1); NewButton writes it into
    /// _activeColor of every tinting button it builds, so changing it here changes the pressed
    /// color of all of them at once.
    /// </summary>
    static readonly Color PressedColor = new Color(1f, 0.8f, 0.2f, 1f);

    // The perfect-loot popup (PerfectUI), built before BuildRunScene, which hands it to LootManager.
    public static GameObject PerfectUIPrefab { get; private set; }

    // Hooks each area implements in its own file example/SceneBuilder.<Area>.cs.
    static partial void SetupItems(Game game);
    /// <summary>
    /// Because these are partial void methods with no access modifier, any hook that no area file
    /// implements is dropped along with every call to it, so BuildFirstScene and BuildScene still
    /// compile and skip that area.
    /// </summary>
    static partial void SetupRun(Game game);
    static partial void SetupPersistent(GameObject root);
    static partial void SetupTutorial(GameObject root);
    static partial void BuildRunScene(GameObject root);
    static partial void BuildHeliScene(GameObject root);
    static partial void BuildStoreScene(GameObject root);

    // The first scene: the "Game" object and the objects that live across scenes.
    public static void BuildFirstScene()
    {
        // The root is marked to survive scene loads before any component or hook is added, so
        // anything the hooks place under it survives too; Game is added first because SetupItems
        // and SetupRun are handed that component, while SetupPersistent and SetupTutorial get the
        // root object.
        GameObject root = new GameObject("Game");
        Object.DontDestroyOnLoad(root);
        Game game = root.AddComponent<Game>();
        SetupItems(game);
        SetupRun(game);
        SetupPersistent(root);
        SetupTutorial(root);

        // Each manager below gets its own persistent root rather than sitting under Game; the
        // loading text is a child of SceneManager's object, so it is kept across loads along with
        // it.
        GameObject sceneManagerObject = NewPersistent("SceneManager");
        SceneManager sceneManager = sceneManagerObject.AddComponent<SceneManager>();
        sceneManager._quickLoadIndicator = NewText("LoadingText", sceneManagerObject.transform, "Loading...").gameObject;

        NewPersistent("LocaleManager").AddComponent<LocaleManager>();
        NewPersistent("WindowManager").AddComponent<WindowManager>();
        // Both helpers create further persistent roots of their own: PopupManager, then BGMusic,
        // SoundManager and VoiceDirector.
        BuildPopup();
        BuildAudio();
    }

    // Engine.SceneBuilder target: builds the scene Application.LoadLevel asked for.
    public static void BuildScene(string name)
    {
        // Only "combatScene" is known; any other name logs an error and builds nothing.
        if (name != "combatScene")
        {
            Debug.LogError("SceneBuilder: unknown scene " + name);
            return;
        }
        // Unlike the objects made by BuildFirstScene, this root is not marked DontDestroyOnLoad,
        // so Unity discards it and every UI object under it on the next scene load, and a later
        // BuildScene call builds them anew.
        GameObject root = new GameObject("CombatSceneRoot");
        Transform ui = NewObject("UI", root.transform).transform;
        // The five builders here each add one child under UI and none reads what another built;
        // BuildTaskChests is the only UI builder that also needs the prefab holder made below.
        BuildUICamera(ui);
        BuildHUD(ui);
        BuildInGameMenus(ui);
        BuildReviveMenu(ui);
        BuildTaskPanel(ui);
        // Prefabs are active children of an inactive holder: copies come out active.
        GameObject prefabs = NewObject("UIPrefabs", root.transform);
        prefabs.SetActive(false);
        // Gets the inactive holder for its chest prefab, while the TaskChests manager itself goes
        // under UI and stays active.
        BuildTaskChests(ui, prefabs.transform);
        BuildMainMenu(ui);
        // Stored before the three scene hooks below run, so BuildRunScene reads the copy built for
        // this scene; each BuildScene call replaces the value with a new prefab under the new
        // root.
        PerfectUIPrefab = BuildPerfectUIPrefab(prefabs.transform);

        // Each area hook receives the scene root, not the UI transform, so what it builds sits
        // beside UI and UIPrefabs.
        BuildRunScene(root);
        BuildHeliScene(root);
        BuildStoreScene(root);
    }

    static void BuildPopup()
    {
        // The popup and its controls hang under the persistent PopupManager object, so one popup
        // serves every scene; the Popup child is left active here.
        GameObject managerObject = NewPersistent("PopupManager");
        PopupManager manager = managerObject.AddComponent<PopupManager>();
        Transform popup = NewObject("Popup", managerObject.transform).transform;
        manager._popup = popup.gameObject;
        manager._title = NewText("PopupTitle", popup, "");
        manager._text = NewText("PopupText", popup, "");
        // The two arrays are filled in step, so _buttons[i] and _buttonLabels[i] belong to the
        // same button; both are sized 3 to match the loop.
        manager._buttons = new UIButton[3];
        manager._buttonLabels = new SpriteText[3];
        for (int i = 0; i < 3; i++)
        {
            // Button names are one-based: i = 0 gives PopupBtn1 with the label PopupBtn1Label, up
            // to PopupBtn3.
            string name = "PopupBtn" + (i + 1);
            // No target is bound here, and NewButton turns the null method into an empty name.
            manager._buttons[i] = NewButton<ChangeTextColorUIButton>(name, popup, null, null);
            manager._buttonLabels[i] = NewText(name + "Label", manager._buttons[i].transform, "");
            // Setting the button's spriteText to its own label child links the visible text to the
            // button, the same link NewLabelButton makes.
            manager._buttons[i].spriteText = manager._buttonLabels[i];
        }
    }

    static void BuildAudio()
    {
        GameObject music = NewPersistent("BGMusic");
        // The AudioSource is added before BGMusic, so it is already on the object when BGMusic is
        // attached; SoundManager below gets no AudioSource here.
        music.AddComponent<AudioSource>();
        BGMusic bgMusic = music.AddComponent<BGMusic>();
        bgMusic._mainMenuBGMusic = MainMenuTrack;
        bgMusic._resultBGMusic = ResultTrack;
        bgMusic._launchBGMusic = LaunchTrack;
        bgMusic._actionPlaseBGMusics = ActionTracks;

        NewPersistent("SoundManager").AddComponent<SoundManager>();

        GameObject voice = NewPersistent("VoiceDirector");
        AudioSource voiceSource = voice.AddComponent<AudioSource>();
        // AudioSource.priority runs from 0, the most important, to 256, with 128 as Unity's
        // default; 64 ranks this voice source ahead of the NewSfx sounds built at 100 and 128.
        voiceSource.priority = 64;
        voice.AddComponent<SfxPlayer>();
        VoiceDirector director = voice.AddComponent<VoiceDirector>();
        // A smaller priority number is the more important line.
        director.WhenStart = Lines("VoiceStart", 2, 50);
        director.AboutToTurnover = Lines("VoiceAboutToTurnover", 2, 20);
        director.CollectMore = Lines("VoiceCollectMore", 2, 60);
        director.KillMore = Lines("VoiceKillMore", 2, 60);
        director.CrashObstacle = Lines("VoiceCrashObstacle", 2, 40);
        director.UseNitrogen = Lines("VoiceUseNitrogen", 2, 30);
        director.UseShock = Lines("VoiceUseShock", 2, 30);
        director.KillBig = Lines("VoiceKillBig", 2, 40);
        director.Reload = Lines("VoiceReload", 2, 50);
        director.OutOfAmmo = Lines("VoiceOutOfAmmo", 2, 20);
        // CarCritical at 10 is the most important set, then AboutToTurnover, OutOfAmmo and OnCar
        // at 20; CollectMore and KillMore at 60 are the least, and every set holds two lines.
        director.CarCritical = Lines("VoiceCarCritical", 2, 10);
        director.OnCar = Lines("VoiceOnCar", 2, 20);
        director.GetAStar = Lines("VoiceGetAStar", 2, 40);
    }

    /// <summary>
    /// Builds count lines that share one priority, each with its own new clip named from the base
    /// name and a one-based index: Lines("VoiceReload", 2, 50) yields clips VoiceReload1 and
    /// VoiceReload2, both with priority 50; a count of 0 gives an empty array.
    /// </summary>
    static PlayerLine[] Lines(string name, int count, int priority)
    {
        PlayerLine[] lines = new PlayerLine[count];
        for (int i = 0; i < count; i++)
        {
            lines[i] = new PlayerLine();
            lines[i].line = AudioClip.Create(name + (i + 1), 1.5f);
            lines[i].priority = priority;
        }
        return lines;
    }

    static void BuildUICamera(Transform ui)
    {
        GameObject cameraObject = NewObject("UICamera", ui);
        // C# evaluates the UIManager AddComponent first, so the Camera is attached after it and is
        // then stored in uiCamera; both sit on the same UICamera object.
        cameraObject.AddComponent<UIManager>().uiCamera = cameraObject.AddComponent<Camera>();
    }

    static void BuildHUD(Transform ui)
    {
        GameObject hudObject = NewObject("HUD", ui);
        HUDManager hud = hudObject.AddComponent<HUDManager>();
        // _hudRoot holds the pause button, the distance and record texts, the shock button, the
        // power-up icon and the steering sprites.
        Transform hudRoot = NewObject("HUDRoot", hudObject.transform).transform;
        hud._hudRoot = hudRoot.gameObject;
        hud._btnPause = NewButton<ChangeColorUIButton>("PauseBtn", hudRoot, null, null);
        NewText("PauseLabel", hud._btnPause.transform, "II");
        hud._txtDistance = NewText("HUDDistance", hudRoot, "0 m");
        hud._yourRecordPanel = NewText("YourRecord", hudRoot, "");
        // The distance and record-break texts start with fixed strings, while YourRecord and
        // SuperNitro start empty.
        hud._breakRecordPanel = NewText("BreakRecord", hudRoot, "New Record!");
        hud._superNitrogenUI = NewText("SuperNitro", hudRoot, "");

        UIButton shockButton = NewButton<ChangeSimpleSpriteColorUIButton>("SuperShockBtn", hudRoot, null, null);
        NewSprite<SimpleSprite>("SuperShockIcon", shockButton.transform);
        // SuperShockButton sits on the button's own object and gets that UIButton as _button; the
        // HUD stores the SuperShockButton, not the UIButton.
        SuperShockButton superShock = shockButton.gameObject.AddComponent<SuperShockButton>();
        superShock._button = shockButton;
        hud._superShockBtn = superShock;

        GameObject powerup = NewObject("PowerupIcon", hudRoot);
        // PickupItem gets two packed sprites, the black one created before the icon, and a name
        // text that starts empty.
        PickupItem pickup = powerup.AddComponent<PickupItem>();
        pickup._black = NewSprite<PackedSprite>("PowerupBlack", powerup.transform);
        pickup._icon = NewSprite<PackedSprite>("PowerupIconSprite", powerup.transform);
        pickup._name = NewText("PowerupName", powerup.transform, "");
        hud._powerupIcon = pickup;

        GameObject steering = NewObject("CarControllerUI", hudRoot);
        NewSprite<SimpleSprite>("SteerLeft", steering.transform);
        NewSprite<SimpleSprite>("SteerRight", steering.transform);
        // The HUD is handed the holder object; the two steering sprites are kept in no field.
        hud._carControllerUI = steering;

        // Outside HUDRoot: these show and hide on their own.
        hud._cheerSfx = NewSfx("CheerSfx", hudObject.transform, 2f, 128);

        GameObject tipsObject = NewObject("HUDCornerTips", hudObject.transform);
        HUDCornerTips tips = tipsObject.AddComponent<HUDCornerTips>();
        tips._tipText = NewText("CornerTip", tipsObject.transform, "");

        GameObject hpObject = NewObject("PlayerHPBar", hudObject.transform);
        // The fill sprite and the HP text both sit under the HPBar child, so _bar holds the whole
        // bar while _fill and _text point inside it.
        PlayerHPBarManager hp = hpObject.AddComponent<PlayerHPBarManager>();
        hp._bar = NewObject("HPBar", hpObject.transform);
        hp._fill = NewSprite<PackedSprite>("HPFill", hp._bar.transform);
        hp._text = NewText("HPText", hp._bar.transform, "");
    }

    static void BuildInGameMenus(Transform ui)
    {
        GameObject menusObject = NewObject("InGameMenus", ui);
        // The three panels (pause, result and options) are siblings under InGameMenus; the
        // controller holds each panel object and its buttons, and none is deactivated here.
        InGameMenuController menus = menusObject.AddComponent<InGameMenuController>();

        Transform pause = NewObject("PauseMenu", menusObject.transform).transform;
        menus._pauseMenu = pause.gameObject;
        NewText("PauseTitle", pause, "Paused");
        // Each of these buttons comes from NewLabelButton, so each carries its own label child and
        // no bound method.
        menus._btnResume = NewLabelButton("ResumeBtn", pause, "Resume");
        menus._btnPauseOptions = NewLabelButton("PauseOptionBtn", pause, "Options");
        menus._btnPauseMainMenu = NewLabelButton("PauseMainMenuBtn", pause, "Main Menu");
        menus._btnPauseStore = NewLabelButton("PauseStoreBtn", pause, "Store");

        Transform result = NewObject("ResultMenu", menusObject.transform).transform;
        menus._resultMenu = result.gameObject;
        NewText("ResultTitle", result, "Game Over");
        // The result distance and money texts start empty, while the titles get fixed words.
        menus._txtResultDistance = NewText("ResultDistance", result, "");
        menus._txtResultMoney = NewText("ResultMoney", result, "");
        menus._btnResultMainMenu = NewLabelButton("ResultMainMenuBtn", result, "Main Menu");
        menus._btnResultPlayAgain = NewLabelButton("ResultPlayAgainBtn", result, "Play Again");
        menus._btnResultStore = NewLabelButton("ResultStoreBtn", result, "Store");

        Transform options = NewObject("OptionMenu", menusObject.transform).transform;
        menus._optionMenu = options.gameObject;
        NewText("OptionTitle", options, "Options");
        // This button comes from NewButton rather than NewLabelButton, so SoundLabel is a child
        // text that is stored in _txtSound and not set as the button's spriteText.
        menus._btnSound = NewButton<ChangeTextColorUIButton>("SoundBtn", options, null, null);
        menus._txtSound = NewText("SoundLabel", menus._btnSound.transform, "");
        menus._btnOptionBack = NewLabelButton("OptionBackBtn", options, "Back");
    }

    static void BuildReviveMenu(Transform ui)
    {
        GameObject reviveObject = NewObject("Revive", ui);
        // The revive controller sits on Revive and uses the ReviveMenu child as its panel, with
        // empty cost and message texts and two label buttons.
        ReviveMenuController revive = reviveObject.AddComponent<ReviveMenuController>();
        Transform menu = NewObject("ReviveMenu", reviveObject.transform).transform;
        revive._reviveMenu = menu.gameObject;
        NewText("ReviveTitle", menu, "Continue?");
        revive._txtCost = NewText("ReviveCost", menu, "");
        revive._txtMessage = NewText("ReviveMessage", menu, "");
        revive._btnRevive = NewLabelButton("ReviveBtn", menu, "Revive");
        revive._btnDecline = NewLabelButton("ReviveDeclineBtn", menu, "Give Up");
    }

    static void BuildTaskPanel(Transform ui)
    {
        GameObject taskObject = NewObject("TaskUI", ui);
        InGameTaskUIController tasks = taskObject.AddComponent<InGameTaskUIController>();
        Transform panel = NewObject("TaskPanel", taskObject.transform).transform;
        // _taskPanel points to the panel child, not to the controller's own object.
        tasks._taskPanel = panel.gameObject;
        NewText("TaskPanelTitle", panel, "Featured Mission");

        GameObject featuredObject = NewObject("FeaturedMission", panel);
        // The featured mission has its own controller under the panel; its two anchors are empty
        // transforms at the FeaturedMission origin, because NewObject zeroes local position.
        FeaturedMissionController featured = featuredObject.AddComponent<FeaturedMissionController>();
        featured._title = NewText("MissionTitle", featuredObject.transform, "");
        featured._description = NewText("MissionDescription", featuredObject.transform, "");
        featured._rewardText = NewText("MissionReward", featuredObject.transform, "");
        featured._anchorRewardIcon = NewObject("RewardIconAnchor", featuredObject.transform).transform;
        featured._anchorTaskIcon = NewObject("TaskIconAnchor", featuredObject.transform).transform;
        tasks._featuredMission = featured;

        tasks._txtNoMission = NewText("NoMission", panel, "");
        tasks._btnClose = NewLabelButton("TaskCloseBtn", panel, "Close");
    }

    static void BuildTaskChests(Transform ui, Transform prefabs)
    {
        GameObject chestsObject = NewObject("TaskChests", ui);
        TaskChestManager chests = chestsObject.AddComponent<TaskChestManager>();
        // _chestSlots holds three entries, as many as the rewards listed below.
        chests._chestSlots = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            chests._chestSlots[i] = NewObject("ChestSlot" + i, chestsObject.transform).transform;
            // Slots are 200 apart on x relative to TaskChests: i = 0, 1 and 2 give local x of
            // -200, 0 and 200.
            chests._chestSlots[i].localPosition = new Vector3(-200f + 200f * i, 0f, 0f);
        }
        // OpenChestSfx lives on TaskChests rather than in the prefab, so there is one sound object
        // for all chests, not one per copy.
        chests._openChest = NewSfx("OpenChestSfx", chestsObject.transform, 1f, 100);
        // Each reward pairs a display name with a ChestRewardTypes value and a Buffer1 number,
        // here 2, 1.5 and 0.5 in this order.
        chests._rewards = new ChestRewardData[]
        {
            new ChestRewardData { name = "Double Gold", Type = ChestRewardTypes.SCForKillMutantsBuff, Buffer1 = 2f },
            new ChestRewardData { name = "Heavy Rounds", Type = ChestRewardTypes.WeaponDamageBuff, Buffer1 = 1.5f },
            new ChestRewardData { name = "Armor Plating", Type = ChestRewardTypes.ArmorPlatingBuff, Buffer1 = 0.5f }
        };

        // The chest prefab; the manager renames each copy's button "ChestBtn" + slot.
        GameObject prefab = NewObject("ChestPrefab", prefabs);
        ChestUI chest = prefab.AddComponent<ChestUI>();
        // Unlike most buttons here, this one is bound at creation, so pressing it calls Open on
        // the ChestUI on the same prefab.
        chest._button = NewButton<ChangeSimpleSpriteColorUIButton>("ChestBtn", prefab.transform, chest, "Open");
        NewSprite<SimpleSprite>("ChestSprite", chest._button.transform);
        chest._itemIconTR = NewObject("ItemIcon", prefab.transform).transform;
        chest._bgCircle = NewObject("BgCircle", prefab.transform).transform;
        NewSprite<SimpleSprite>("BgCircleSprite", chest._bgCircle);
        // The circle pulses between 0.9 and 1.1 every second.
        chest._bgScaleCurve = new AnimationCurve(new Keyframe(0f, 0.9f), new Keyframe(0.5f, 1.1f), new Keyframe(1f, 0.9f));
        // Loop wrapping makes times past the last key repeat the curve: evaluating at 1.25 gives
        // the value at 0.25, which is 1.0 with the flat tangents these Keyframe constructors set;
        // preWrapMode is left unchanged.
        chest._bgScaleCurve.postWrapMode = WrapMode.Loop;
        GameObject spotlights = NewObject("Spotlights", prefab.transform);
        NewSprite<SimpleSprite>("SpotlightBeams", spotlights.transform);
        // SpotlightsUI goes on the holder, whose one child is the SpotlightBeams sprite.
        chest._spotLists = spotlights.AddComponent<SpotlightsUI>();
        chests._chestPrefab = prefab;
    }

    static void BuildMainMenu(Transform ui)
    {
        GameObject menuObject = NewObject("MainMenu", ui);
        MainMenuManager menu = menuObject.AddComponent<MainMenuManager>();
        Transform m = menuObject.transform;

        GameObject legal = NewObject("LegalNotice", m);
        NewText("LegalText", legal.transform, "All characters and events in this game are fictitious.");
        // The legal notice is a holder with one text child, and the menu is given 3 as its show
        // time.
        menu._splashLegalInfo = legal;
        menu._legalInfoShowTime = 3f;
        // Rates of the intro stages per second: each logo lands in 1/3 s, the buttons open in 1 s.
        menu._fAnimStepLogo = 3f;
        menu._fAnimStep = 1f;

        menu._ssLogoZombie = NewSprite<SimpleSprite>("LogoMain", m);
        menu._ssLogoJoyride = NewSprite<SimpleSprite>("LogoSub", m);
        menu._psLogoShadow = NewSprite<PackedSprite>("LogoShadow", m);

        // Buttons: the names "PlayBtn", "StoreBtn", "OptionBtn" and "LBBtn" are looked up by the menu.
        menu._btnPlay = NewButton<ChangeSimpleSpriteColorUIButton>("PlayBtn", m, null, null);
        menu._ssPlay = NewSprite<SimpleSprite>("PlayIcon", menu._btnPlay.transform);
        // Each of the four main buttons gets a background sprite and a label, which go into the
        // lists below instead of one field per button.
        PackedSprite playBg = NewSprite<PackedSprite>("PlayBg", menu._btnPlay.transform);
        SpriteText playLabel = NewText("PlayLabel", menu._btnPlay.transform, "Play");

        menu._btnStore = NewButton<ChangeTextColorUIButton>("StoreBtn", m, null, null);
        PackedSprite storeBg = NewSprite<PackedSprite>("StoreBg", menu._btnStore.transform);
        SpriteText storeLabel = NewText("StoreLabel", menu._btnStore.transform, "Store");

        menu._btnMissions = NewButton<ChangeTextColorUIButton>("MissionBtn", m, null, null);
        PackedSprite missionBg = NewSprite<PackedSprite>("MissionBg", menu._btnMissions.transform);
        SpriteText missionLabel = NewText("MissionLabel", menu._btnMissions.transform, "Missions");

        menu._btnOptions = NewButton<ChangeColorUIButton>("OptionBtn", m, null, null);
        PackedSprite optionBg = NewSprite<PackedSprite>("OptionBg", menu._btnOptions.transform);
        SpriteText optionLabel = NewText("OptionLabel", menu._btnOptions.transform, "Options");

        // The two lists are parallel and follow the button order Play, Store, Missions, Options,
        // so index 2 is the missions background in one and the missions label in the other.
        menu._psBtnList = new PackedSprite[] { playBg, storeBg, missionBg, optionBg };
        menu._stBtnTextList = new SpriteText[] { playLabel, storeLabel, missionLabel, optionLabel };

        // The leaderboard button sits in its own holder, which the menu switches off.
        GameObject leaderboard = NewObject("LBBtn", m);
        menu._btnLB = NewButton<ChangeColorUIButton>("LBButton", leaderboard.transform, null, null);

        // This is the only menu button bound here, to the menu's own ShowICloudScreen; the others
        // are built with no target.
        menu._btnICloud = NewButton<ChangeColorUIButton>("ICloudBtn", m, menu, "ShowICloudScreen");
        menu._btnMoreGame = NewLabelButton("MoreGameBtn", m, "More Games");

        // The sale badge is a packed sprite with a fixed "Sale!" text child, and the power circle
        // below gets an empty one.
        menu._psStoreOnSale = NewSprite<PackedSprite>("StoreOnSale", m);
        NewText("StoreOnSaleText", menu._psStoreOnSale.transform, "Sale!");

        menu._vailidPowerCircle = NewSprite<PackedSprite>("PowerCircle", m);
        menu._txtPowerCircle = NewText("PowerCircleText", menu._vailidPowerCircle.transform, "");

        GameObject particles = NewObject("MenuParticles", m);
        // Only the outer emitter is stored in _particleEffect; the MenuSparks child has its own
        // emitter kept in no field, and AutoDestoryObject sits beside the outer one.
        menu._particleEffect = particles.AddComponent<ParticleEmitter>();
        particles.AddComponent<AutoDestoryObject>();
        NewObject("MenuSparks", particles.transform).AddComponent<ParticleEmitter>();

        GameObject dirt = NewObject("MenuDirt", m);
        menu._dirtAnim = dirt.AddComponent<Animation>();
        // The Animation gets a single empty clip under the name "idle", so a play call with that
        // name finds a clip.
        menu._dirtAnim.AddClip(new AnimationClip(), "idle");

        // Two sounds under MainMenu with lengths 1 and 1.5, both at priority 100.
        menu._logoSfxPlayer = NewSfx("LogoSfx", m, 1f, 100);
        menu._menuingSfxPlayer = NewSfx("MenuSfx", m, 1.5f, 100);
    }

    static GameObject BuildPerfectUIPrefab(Transform prefabs)
    {
        GameObject prefab = NewObject("PerfectUI", prefabs);
        // All four components sit on the one PerfectUI object, with the sprite and panel added
        // before InvokeSequencer and PerfectUI.
        prefab.AddComponent<PackedSprite>();
        prefab.AddComponent<UIPanel>();
        InvokeSequencer sequencer = prefab.AddComponent<InvokeSequencer>();
        // Method names and delays are paired by index, DismissPanel with 1 and GenerateReward with
        // 0.5; both arrays hold two entries, so adding a step means adding to both.
        sequencer.methodsToInvoke = new string[] { "DismissPanel", "GenerateReward" };
        sequencer.delays = new float[] { 1f, 0.5f };
        PerfectUI perfect = prefab.AddComponent<PerfectUI>();
        perfect._sfx = NewSfx("PerfectSfx", prefab.transform, 1f, 100);
        NewText("PerfectText", prefab.transform, "Perfect!");
        return prefab;
    }

    /// <summary>
    /// Parenting comes before the position reset: setting transform.parent keeps the world
    /// position, so zeroing localPosition afterwards puts the object at its parent's origin, and
    /// with a null parent it becomes a root at the world origin.
    /// </summary>
    static GameObject NewObject(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    // A root object that is kept when a scene loads.
    static GameObject NewPersistent(string name)
    {
        // No parent is set, so the object is a root, and DontDestroyOnLoad keeps it and any
        // children it gets later.
        GameObject go = new GameObject(name);
        Object.DontDestroyOnLoad(go);
        return go;
    }

    static SpriteText NewText(string name, Transform parent, string text)
    {
        SpriteText spriteText = NewObject(name, parent).AddComponent<SpriteText>();
        spriteText.Text = text;
        return spriteText;
    }

    static T NewSprite<T>(string name, Transform parent) where T : SpriteRoot
    {
        return NewObject(name, parent).AddComponent<T>();
    }

    // A button of kind T; target and method may be left null when the owner binds them itself.
    static T NewButton<T>(string name, Transform parent, MonoBehaviour target, string method) where T : UIButton
    {
        T button = NewObject(name, parent).AddComponent<T>();
        button.scriptWithMethodToInvoke = target;
        // A null method becomes an empty string, so this helper never leaves methodToInvoke null.
        button.methodToInvoke = method ?? "";
        // The three as-casts are tried in turn; a kind that matches none of them, such as a plain
        // UIButton, is returned with no pressed color set.
        ChangeColorUIButton colorButton = button as ChangeColorUIButton;
        if (colorButton != null)
        {
            colorButton._activeColor = PressedColor;
        }
        ChangeSimpleSpriteColorUIButton spriteButton = button as ChangeSimpleSpriteColorUIButton;
        if (spriteButton != null)
        {
            spriteButton._activeColor = PressedColor;
        }
        ChangeTextColorUIButton textButton = button as ChangeTextColorUIButton;
        if (textButton != null)
        {
            textButton._activeColor = PressedColor;
        }
        return button;
    }

    // A text-tinting button with a label child named name + "Label"; the owner binds its method.
    static UIButton NewLabelButton(string name, Transform parent, string label)
    {
        // The label text is added as a child and set as the button's spriteText, so the button
        // holds a direct link to it.
        ChangeTextColorUIButton button = NewButton<ChangeTextColorUIButton>(name, parent, null, null);
        button.spriteText = NewText(name + "Label", button.transform, label);
        return button;
    }

    // A sound: an SfxPlayer with its AudioSource and a blank placeholder clip.
    static SfxPlayer NewSfx(string name, Transform parent, float seconds, int priority)
    {
        GameObject go = NewObject(name, parent);
        // The AudioSource is added and filled before SfxPlayer, so its clip and priority are
        // already set when SfxPlayer is attached; the clip takes the object's name.
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = AudioClip.Create(name, seconds);
        source.priority = priority;
        return go.AddComponent<SfxPlayer>();
    }
}
