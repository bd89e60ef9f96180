/*
 * Acts as the app-wide singleton that owns the player profile, the save file, the game-state
 * machine and the current level. Awake builds the item database and profile and loads the save,
 * and Start requests the first state and sets up the platform plugins. SetGameState only records a
 * request; LateUpdate applies it and calls OnStateChanged, which for GS_MainMenuInit loads a scene
 * so that OnLevelWasLoaded can call OnEnterState to build the level root, car, managers and level.
 * A run goes PlayGame, GS_Ready, PlayerCarLaunch, PlayerGoNormal, GS_Play, and Update ticks the
 * level only in GS_Play. The on-prefixed methods take string payloads from plugins initialised
 * with this object's name, and Save only flags a write that LateUpdate performs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Game : MonoBehaviour
{
    /// <summary>
    /// Keys under which Save writes each subsystem's section into the root SaveObject; Load reads
    /// with the same keys, so they must match the files already on devices.
    /// </summary>
    private const string SAVE_TAG_PLAYER_PROFILE = "PlayerProfile";

    private const string SAVE_TAG_TUTORIAL_MANAGER = "TutorialManager";

    private const string SAVE_TAG_SETTING_MANAGER = "SettingManager";

    private const string SAVE_TAG_TAPJOY_CONTROL = "TapjoyControl";

    private const string SAVE_TAG_FLURRY_MANAGER = "FlurryManager";

    private const string SAVE_TAG_RATE_MANAGER = "RateManager";

    private const string SAVE_TAG_REVIVE_INDEX = "ReviveIndex";

    private const string SAVE_TAG_HISTORY_VERSION = "HistoryVersion";

    /// <summary>
    /// Save-format version numbers from 0 to 4, stored in each written document and compared on
    /// Load to detect a file in an older format.
    /// </summary>
    public const int SAVE_VERSION_010 = 0;

    public const int SAVE_VERSION_020 = 1;

    public const int SAVE_VERSION_030 = 2;

    public const int SAVE_VERSION_090 = 3;

    public const int SAVE_VERSION_100 = 4;

    /// <summary>
    /// Written into every new SaveDocument and recorded in _historyVersion on each save; Load
    /// compares the file's version against it.
    /// </summary>
    public const int SAVE_VERSION_CURRENT = 4;

    /// <summary>
    /// Assigned in Awake, so Instance is null for any code that runs earlier.
    /// </summary>
    private static Game _instance;

    public GameConfiguration _gameConfiguration;

    /// <summary>
    /// Awake sets _smartMachineGun to true after the save is loaded, so it is on at every launch
    /// whatever was stored.
    /// </summary>
    public GameConfigData _gameConfigData = new GameConfigData();

    private PlayerProfile _playerProfile;

    public GameObject mainCameraObject;

    public Camera _mainCamera;

    private Transform _levelRootTransform;

    private Transform _spawnPoolRoot;

    private Transform _UIPoolRoot;

    /// <summary>
    /// SimpleSkyPrefab resolves the sky through AssetId.Resolve using both this reference and the
    /// hidden _simpleSkyPrefabId.
    /// </summary>
    [Late]
    public GameObject _simpleSkyPrefab;

    [HideInInspector]
    public string _simpleSkyPrefabId;

	/// <summary>
	/// Checked in onGWalletDisplayDismissed; the GGN button is shown there only while this is true.
	/// </summary>
	public static bool CAN_SHOW_GGN = false;

    private CarController _player;

    private FireControlSystem _fcs;

    public GameObject airflow;

    public SaveDocumentAsset _initialGameSave;

    public AreaData[] _areaList;

    /// <summary>
    /// Stays -1 until StartGame or StartTutorial sets it; it indexes _areaList in InitManagers,
    /// InitLevel and PrepareBillboard, so it must be set before GS_MainMenuInit is entered.
    /// </summary>
    private int _areaId = -1;

    private int _levelID = -1;

    private Level _level;

    /// <summary>
    /// Current state; changed only in LateUpdate from _nextState when _changeState is set.
    /// </summary>
    private GameState _gameState;

    /// <summary>
    /// The state before the last switch; OnStateChanged uses it to tell a GS_Play entered from
    /// GS_Ready apart from one entered after a revive.
    /// </summary>
    private GameState _previousState;

    private GameState _nextState;

    /// <summary>
    /// Set by SetGameState and cleared by LateUpdate, which applies _nextState once per frame.
    /// </summary>
    private bool _changeState;

    public ItemDataList[] _itemDataList;

    private ItemDatabase _itemDatabase;

    private bool _pause;

    public bool _isdevelopmentBuild;

    public GameObject _deathPlayerPrefab;

    public ReviveData _reviveData;

    /// <summary>
    /// Filled on the first read of SaveFilePath from the Android files directory and reused
    /// afterwards.
    /// </summary>
    private static string dataPath = null;

    /// <summary>
    /// Set by Save and consumed in LateUpdate, so any number of Save calls in one frame produce one
    /// file write.
    /// </summary>
    private bool _savePending;

    /// <summary>
    /// Held by both SaveImmediately and Load so a read and a write of the save file cannot
    /// interleave.
    /// </summary>
    private static object lockObject = new object();

    public Action<GameState> EventOnEnterState;

    public bool _hasShowLegalInfo;

    /// <summary>
    /// Persisted under the ReviveIndex tag; ReviveIndex clamps it into the range of the revive cost
    /// list.
    /// </summary>
    private int _reviveTimes;

    /// <summary>
    /// Save-format versions this profile has been stored in; Load replaces it from the file, then
    /// appends the file's version when it differs, and Save adds the current version.
    /// </summary>
    private List<int> _historyVersion = new List<int>();

    /// <summary>
    /// Buffs active for the current run, built by UpdateChestRewardBuffer at the start of a run and
    /// cleared by GoToMainMenu.
    /// </summary>
    private Dictionary<ChestRewardTypes, SFValueType> _inUseChestRewards = new Dictionary<ChestRewardTypes, SFValueType>();

    public Vector3 IDLE_POSITION = new Vector3(0f, 1000f, 0f);

    public Material CommonObstacleMaterial;

    public Texture2D[] ObstacleTextures;

    public Material _UIMaterial;

    public Texture2D[] _UITextures;

    private BuildInfo _buildInfo;

    public Shader[] _carShaders;

    private bool _autoPlay;

    /// <summary>
    /// Latest friend list copied from FriendManager; _usingFriendList is a snapshot that
    /// StartGeneratePlayerNameTextures iterates, so only the snapshot is walked while the latest
    /// list may be replaced.
    /// </summary>
    private List<FriendData> _friendList = new List<FriendData>();

    private List<FriendData> _usingFriendList = new List<FriendData>();

    /// <summary>
    /// Ensures at most one NeedCheckPlayerNameTextures coroutine waits at a time;
    /// _checkingPlayerNameTextures ensures at most one generation pass runs.
    /// </summary>
    private bool _needCheckPlayerNameTextures;

    private bool _checkingPlayerNameTextures;

    /// <summary>
    /// Used as the lock object for onPurchaseStateChange.
    /// </summary>
    private List<String> processedIDs = new List<String>();

    public string _updateUrlBase;

    public string _developmentUpdateUrlBase;

    /// <summary>
    /// Created on demand by PrepareBillboard and destroyed in PlayerGoNormal, so each run starts
    /// from a fresh start ground.
    /// </summary>
    private GameObject _startGround;

    public static Game Instance => _instance;

    public PlayerProfile PlayerProfile => _playerProfile;

    public Camera MainCamera => _mainCamera;

    public Transform LevelRootTransform => _levelRootTransform;

    public Transform SpawnPoolRoot => _spawnPoolRoot;

    public UnityEngine.Transform UIPoolRoot => _UIPoolRoot;

    public GameObject SimpleSkyPrefab => AssetId.Resolve<GameObject>(_simpleSkyPrefab, _simpleSkyPrefabId);

    public FireControlSystem Fcs => _fcs;

    public CarController Player => _player;

    public AreaData[] AreaList => _areaList;

    public GameConfigData GameConfigData
    {
        get
        {
            return _gameConfigData;
        }
        set
        {
            _gameConfigData = value;
        }
    }

    public int AreaId
    {
        get
        {
            return _areaId;
        }
        set
        {
            _areaId = value;
        }
    }

    public int LevelID
    {
        get
        {
            return _levelID;
        }
        set
        {
            _levelID = value;
        }
    }

    public Level CurLevel => _level;

    public GameState gameState => _gameState;

    public ItemDatabase ItemDatabase
    {
        get
        {
            return _itemDatabase;
        }
        set
        {
            _itemDatabase = value;
        }
    }

    /// <summary>
    /// Read through _itemDatabase, so it is usable only after Awake has created the database.
    /// </summary>
    public StoreDatabase StoreDatabase => _itemDatabase.StoreDatabase;

    public bool IsPause()
    {
        return _pause;
    }

    /// <summary>
    /// Does nothing when already paused, so repeated calls stack no effects. Setting timeScale to 0
    /// freezes scaled time, Update returns early, and LateUpdate defers state changes until Resume;
    /// pauseSound controls whether sound effects are paused too.
    /// </summary>
    public void Pause(bool pauseSound)
    {
        if (!_pause)
        {
            _pause = true;
            Time.timeScale = 0f;
            // Releases assets no longer referenced while play is stopped.
            Resources.UnloadUnusedAssets();
            if (HUDManager.Instance)
            {
                HUDManager.Instance.Pause();
            }
            if (pauseSound)
            {
                SoundManager.Instance.PauseAllSFX();
            }
        }
    }

    /// <summary>
    /// Does nothing unless paused. It always restores timeScale to exactly 1, so any slowed scale
    /// in effect before the pause is not restored, and it resumes sound even when Pause was called
    /// with pauseSound false.
    /// </summary>
    public void Resume()
    {
        if (_pause)
        {
            _pause = false;
            Time.timeScale = 1f;
            if (HUDManager.Instance)
            {
                HUDManager.Instance.Resume();
            }
            SoundManager.Instance.Resume();
        }
    }

    /// <summary>
    /// Unity calls this with false when the app returns to the foreground; only then does it repeat
    /// the featured-app count, points fetch and pending-purchase request that InitManagers also
    /// performs, and clear notifications.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            string buildType = AJavaTools.GetBuildType();
            // Only build types whose name contains "google" count featured-app displays.
            if (buildType.Contains("google"))
            {
                showFeaturedApp();
            }
            AAds.Tapjoy.GetPoints();
            AInAppPurchase.RequestPendingPurchases();

            // Reset the badge counter so we don't stack up notifications
            PushNotifications.GetInstance().ClearRemoteNotifications();
            PushNotifications.GetInstance().SetBadgeNumber(0);
        }
    }

    public ReviveData ReviveData
    {
        get
        {
            return _reviveData;
        }
    }

    public static string SaveFileName
    {
        get
        {
            return "savegame";
        }
    }

    /// <summary>
    /// On the first call it asks the current Android activity for its files directory through JNI,
    /// caches the path in dataPath and disposes each Java reference through the using blocks; later
    /// calls only append SaveFileName to the cached path.
    /// </summary>
    public static string SaveFilePath
    {
        get
        {
            if (dataPath == null)
                using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                using (AndroidJavaObject filesDir = activity.Call<AndroidJavaObject>("getFilesDir"))
                    dataPath= filesDir.Call<string>("getPath");
            
            return Path.Combine(dataPath, SaveFileName);
        }
    }

    public int GetSaveDataVersion()
    {
        return SAVE_VERSION_CURRENT;
    }

    public bool HasShowLegalInfo
    {
        get
        {
            return _hasShowLegalInfo;
        }
        set
        {
            _hasShowLegalInfo = value;
        }
    }

    /// <summary>
    /// Caps the revive count to the last cost entry, so later revives keep costing the highest
    /// price: with three costs, 1 revive gives index 1 and 5 revives give index 2. An empty cost
    /// list yields -1.
    /// </summary>
    public int ReviveIndex
    {
        get
        {
            if (_reviveTimes < ReviveData._costList.Length)
            {
                return _reviveTimes;
            }
            return ReviveData._costList.Length - 1;
        }
    }

    public int ReviveTimes
    {
        get
        {
            return _reviveTimes;
        }
        set
        {
            _reviveTimes = value;
        }
    }

    public BuildInfo BuildInfo => _buildInfo;

    public Dictionary<ChestRewardTypes, SFValueType> InUseChestRewardBuffs => _inUseChestRewards;

    // The factor a buff in use applies to its quantity in this run; 1 when it is not in use.
    public float GetChestRewardBuffValue(ChestRewardTypes type)
    {
        SFValueType buff;
        return _inUseChestRewards.TryGetValue(type, out buff) ? buff.Value : 1f;
    }

    /// <summary>
    /// The order matters: _instance is set before Load because a missing save runs NewGame, which
    /// reads Instance.ItemDatabase, and the item database and profile must exist before Load fills
    /// them. A missing BuildInfo resource throws and aborts the rest of Awake, and the log line
    /// reads UpdateUrl, which also needs _buildInfo.
    /// </summary>
    private void Awake()
    {
        _buildInfo = Resources.Load("BuildInfo") as BuildInfo;
        if (_buildInfo == null)
        {
            throw new UnityException("Build info not found!");
        }
        Debug.Log("app version = " + _buildInfo.AppVersion + "\tbuild = " + _buildInfo.BuildNumber + "\t\tbase url = " + UpdateUrl);
        Application.targetFrameRate = 60;
        _instance = this;
        AutoDetectQuality();
        _itemDatabase = new ItemDatabase(_itemDataList);
        _playerProfile = new PlayerProfile();
        Load();
        Input.multiTouchEnabled = false;
        _gameConfigData._smartMachineGun = true;
        RemotePurchase.Instance.CheckProductsInIAP();
    }

    /// <summary>
    /// The camera prefab is instantiated only once, but it is reparented on every call so it stays
    /// under the level root that OnEnterState currently uses.
    /// </summary>
    private void InitCamera()
    {
        if (_mainCamera == null)
        {
            GameObject cameraObject = UnityEngine.Object.Instantiate(mainCameraObject) as GameObject;
            _mainCamera = cameraObject.GetComponent<Camera>();
        }
        _mainCamera.transform.parent = _levelRootTransform;
    }

    /// <summary>
    /// Reuses the existing car while its vehicle id still matches the equipped vehicle; otherwise
    /// the car is rebuilt, then camera, weapons, mutant slots, sky and steering HUD are all
    /// reconnected to the current car.
    /// </summary>
    private void InitPlayers()
    {
        GameObject playerObject = null;
        if (_player != null)
        {
            if (!string.Equals(_player.SelfCarState.InUseVehicleData.Id, _playerProfile.GetEquippedVehicle().Id))
            {
                // Removes the old car within this frame, before the replacement object named and
                // tagged "Player" is built.
                UnityEngine.Object.DestroyImmediate(_player.gameObject);
                _player = null;
            }
            else
            {
                playerObject = _player.gameObject;
            }
        }
        if (_player == null)
        {
            playerObject = Utils.GetCarGameObject(_playerProfile.GetEquippedVehicle());
            playerObject.name = "Player";
            playerObject.tag = "Player";
            playerObject.transform.parent = _levelRootTransform;
            _player = playerObject.GetComponent<CarController>();
            // The previous FireControlSystem lived on the destroyed car, so clearing it makes the
            // later check add a new one to the new car.
            _fcs = null;
        }
        ObstacleController.PlayerTrans = _player.transform;
        PatternLoopManager.PlayerTrans = _player.transform;
        InitCamera();
        _mainCamera.GetComponent<CarCamera>().Target = playerObject.transform;
        _mainCamera.GetComponent<CarCamera>().enabled = false;
        _mainCamera.GetComponent<CarCamera>().Reset();
        _player.Init();
        Player.SelfCarState.Init();
        // CurLevel is still null during the first GS_MainMenuInit entry because InitLevel runs
        // after this; OnEnterState passes the level to the car afterwards.
        if (Instance.CurLevel != null)
        {
            _player.SetLevel(Instance.CurLevel);
        }
        if (_fcs == null)
        {
            _fcs = playerObject.AddComponent<FireControlSystem>();
        }
        // Bullet counts come from the profile for the same equipped weapon array, so both arrays
        // line up index by index for SetCarWeapon.
        WeaponData[] equippedWeapon = _playerProfile.GetEquippedWeapon();
        int[] weaponsBullet = _playerProfile.GetWeaponsBullet(equippedWeapon);
        _fcs.SetCarWeapon(equippedWeapon, weaponsBullet);
        MutantManager.Instance.PlayerState = Player.SelfCarState;
        MutantManager.Instance.InitSlot();

        // The sky is instantiated only when no SimpleSky instance exists, so it is not duplicated
        // when players are reinitialised.
        if (SimpleSky.Instance == null)
        {
            GameObject skyObject = UnityEngine.Object.Instantiate(SimpleSkyPrefab) as GameObject;
            skyObject.transform.parent = _levelRootTransform;
        }

        // Accelerometer steering hides the on-screen car controls; otherwise they are shown.
        if (SettingsManager.Instance)
        {
            if (SettingsManager.Instance.UseAccControl)
            {
                HUDManager.Instance.DisableShowCarController();
            }
            else
            {
                HUDManager.Instance.ActiveShowCarController();
            }
        }
    }

    /// <summary>
    /// Every level-specific manager reads its data from _areaList[areaId].Levels[levelId], so an id
    /// out of range throws here before the level is built.
    /// </summary>
    private void InitManagers(int areaId, int levelId)
    {
        AircraftManager.Instance.Init(_areaList[areaId].Levels[levelId].AircraftLevel.AircraftBornPoints);
        LootManager.Instance.Init(_areaList[areaId].Levels[levelId].LootLevel);
        MutantManager.Instance.Init(_areaList[areaId].Levels[levelId].MutantLevel);
        EffectManager.instance.Init();
        CollectiblesManager.Instance.InitCollectiblesManager(_areaList[areaId].Levels[levelId].CollectiblesLevelData);
        SpecialLevelManager.Instance.Init(_areaList[areaId].Levels[levelId].SpecialLevel);
        HUDManager.Instance.Init();

        string buildType = AJavaTools.GetBuildType();
        if (buildType.Contains("google"))
        {
            showFeaturedApp();
        }
        AAds.Tapjoy.GetPoints();
        AInAppPurchase.RequestPendingPurchases();
        // The rooted-device event and the OBB log are sent only on the first launch; the
        // data-restored log is sent on every call.
        if (AJavaTools.IsFirstLaunch())
        {
            AFlurry.LogEvent("ANDROID_DEVICE_IS_ROOTED", "" + AJavaTools.IsRooted());
            AJavaTools.LogFlurryOBB();
        }
        AJavaTools.LogFlurryDataRestored();
        // When an upgrade is required the force-update popup pauses the game over the freshly
        // built menu.
        if (ForceUpdateManager.Instance.NeedsUpgrade)
        {
            OpenForceUpdate();
        }
    }

    /// <summary>
    /// Pauses with sound and shows a two-button popup whose buttons invoke LaunchUpgrade and
    /// CloseGame on this object by name, so renaming either method breaks the buttons. Only the
    /// exact build type "amazon" gets the alternative body text.
    /// </summary>
    public void OpenForceUpdate()
    {
        string title = LocaleManager.Instance.GetString("STR_FORCE_UPDATE_TITLE");
        string content = LocaleManager.Instance.GetString("STR_FORCE_UPDATE_CONTENT");
        string buildType = AJavaTools.GetBuildType();
        if (buildType == "amazon")
        {
            content = LocaleManager.Instance.GetString("STR_FORCE_UPDATE_CONTENT_AMAZON");
        }
        string primaryString = LocaleManager.Instance.GetString("STR_OK");
        string secondaryString = LocaleManager.Instance.GetString("STR_RATE_BUTTON2");
        Pause(true);
        PopupManager.Instance.ShowTwoButtonPopup(title, content, PopupManager.PopupType.Medium, primaryString, "LaunchUpgrade", this, secondaryString, "CloseGame", this);
    }

    /// <summary>
    /// Opens the store page for "google" builds or the exact "amazon" build; any other build type
    /// does nothing, and the game stays paused either way.
    /// </summary>
    private void LaunchUpgrade()
    {
        string buildType = AJavaTools.GetBuildType();
        if (buildType.Contains("google"))
        {
            Application.OpenURL("market://details?id=" + AJavaTools.GetPackageName());
        }
        else if (buildType == "amazon")
        {
            Application.OpenURL("amzn://apps/android?p=com.example.wasteland");
        }
    }

    /// <summary>
    /// Resume comes first because CoQuit waits with WaitForSeconds, which runs on scaled time and
    /// would never finish while timeScale is 0.
    /// </summary>
    private void CloseGame()
    {
        Resume();
        StartCoroutine(CoQuit());
    }

    /// <summary>
    /// Waits half a second, ends the analytics session and releases the purchase plugin before
    /// quitting.
    /// </summary>
    private IEnumerator CoQuit()
    {
        yield return new WaitForSeconds(0.5f);
        AFlurry.EndSession();
        AInAppPurchase.Destroy();
        Application.Quit();
    }

    /// <summary>
    /// The count rises on every call, even for subscribers, but the featured app is shown only when
    /// the count equals exactly 3 in debug builds or 8 otherwise; going from 7 to 8 shows it once,
    /// and 9 or later shows nothing.
    /// </summary>
    private void showFeaturedApp()
    {
        Instance.PlayerProfile.IncreaseFACount();

        if (GWallet.IsSubscriber())
        {
            return;
        }

        if (Debug.isDebugBuild)
        {
            if (Instance.PlayerProfile.CurrentFeaturedAppCount == 3)
            {
                AAds.Tapjoy.ShowFeaturedApp();
            }
        }
        else if (Instance.PlayerProfile.CurrentFeaturedAppCount == 8)
        {
            AAds.Tapjoy.ShowFeaturedApp();
        }
    }

    private void showTapjoyOffer()
    {
        AAds.Tapjoy.Launch();
    }

    public void InitNotificationManager(bool enable)
    {
        ANotificationManager.Init(enable, false, LocalizationHelper.getServerNotificationSKU, LocalizationHelper.getServerNotificationSKU);
    }

    /// <summary>
    /// Any result other than "OK" turns notifications off and stores "false" under the
    /// AndroidNotifications preference; "OK" stores "true". PlayerPrefs.Save writes the choice
    /// straight away, and both paths end by resuming the game.
    /// </summary>
    private void onAlertClick(string Result)
    {
        if (Result != "OK")
        {
            ANotificationManager.ToggleEnabled(enabled: false);
            PlayerPrefs.SetString("AndroidNotifications", "false");
            PlayerPrefs.Save();
            AFlurry.LogEvent("NOTIFICATIONS_TOGGLED", "false");
        }
        else
        {
            PlayerPrefs.SetString("AndroidNotifications", "true");
            PlayerPrefs.Save();
            AFlurry.LogEvent("NOTIFICATIONS_TOGGLED", "true");
        }
        Resume();
    }

    /// <summary>
    /// Cancelling is treated the same as accepting: notifications stay enabled and "true" is
    /// stored.
    /// </summary>
    private void onAlertCancel(string junk)
    {
        PlayerPrefs.SetString("AndroidNotifications", "true");
        PlayerPrefs.Save();
        AFlurry.LogEvent("NOTIFICATIONS_TOGGLED", "true");
        Resume();
    }

    private void DestroyPlayer()
    {
        UnityEngine.Object.Destroy(_player.gameObject);
        _player = null;
        MutantManager.Instance.PlayerState = null;
        _mainCamera.GetComponent<CarCamera>().Target = null;
        _mainCamera.GetComponent<CarCamera>().enabled = false;
        MutantManager.Instance.Reset();
        AircraftManager.Instance.Reset();
        LootManager.Instance.Reset();
        SpecialLevelManager.Instance.Reset();
    }

    /// <summary>
    /// Unsubscribes itself first so later authentication events do not reload the friend list
    /// again.
    /// </summary>
    public void GameCenterLogined()
    {
        GameCenterManager.playerAuthenticated -= GameCenterLogined;
        FriendManager.Instance.LoadFriendList();
    }

    public void ClearFriendList()
    {
        _friendList.Clear();
    }

    /// <summary>
    /// Replaces the stored list on every load but starts a waiting coroutine only when none is
    /// already pending, so several loads in a row trigger one generation pass with the newest list.
    /// </summary>
    public void FriendListLoaded()
    {
        _friendList.Clear();
        _friendList.AddRange(FriendManager.Instance.friendList);
        if (!_needCheckPlayerNameTextures)
        {
            _needCheckPlayerNameTextures = true;
            StartCoroutine(NeedCheckPlayerNameTextures());
        }
    }

    /// <summary>
    /// Polls every 0.2 seconds of scaled time until no generation pass is running, then snapshots
    /// _friendList and starts one; while paused the wait does not advance.
    /// </summary>
    public IEnumerator NeedCheckPlayerNameTextures()
    {
        while (true)
        {
            if (!_checkingPlayerNameTextures)
            {
                _needCheckPlayerNameTextures = false;
                _checkingPlayerNameTextures = true;
                _usingFriendList.AddRange(_friendList);
                StartCoroutine(StartGeneratePlayerNameTextures());
                break;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Requests a name texture only for friends scoring above 100, spaced 0.2 seconds apart. The
    /// snapshot is cleared and the flag dropped only at the end, which keeps
    /// NeedCheckPlayerNameTextures from adding to the list while it is being enumerated.
    /// </summary>
    private IEnumerator StartGeneratePlayerNameTextures()
    {
        foreach (FriendData friend in _usingFriendList)
        {
            if (friend._score > 100)
            {
                AppInterface.GetPlayerNameTexturePath(friend._alias);
                yield return new WaitForSeconds(0.2f);
            }
        }
        _usingFriendList.Clear();
        _checkingPlayerNameTextures = false;
    }

    /// <summary>
    /// StartGame only requests a state, which LateUpdate applies after Start has finished the
    /// plugin setup below. A sleepTimeout of -1 keeps the screen from dimming, and plugins that
    /// take gameObject.name use it to address their callbacks to this object.
    /// </summary>
    private void Start()
    {
        StartGame();
        AJavaTools.SetDebug(Debug.isDebugBuild);
        AJavaTools.VerifySignature();
        // The restore request is skipped when the operating system string contains "FROYO".
        if (!SystemInfo.operatingSystem.Contains("FROYO"))
        {
            AJavaTools.RequestRestoreIfNoData();
        }
        Screen.sleepTimeout = -1;
        AAds.SetDebug(Debug.isDebugBuild);
        AAds.Tapjoy.Init(base.gameObject.name, LocalizationHelper.getTapjoyAppID, LocalizationHelper.getTapjoySecretkey, "640x100");
        AAds.PlayHaven.Init(LocalizationHelper.getPlayHavenAppID, LocalizationHelper.getPlayHavenSecretkey);
        if (AInAppPurchase.BillingSupported)
        {
            // Any build type containing "google" is reported as "google"; every other type is
            // reported as "amazon".
            AInAppPurchase.Init(base.gameObject.name, AJavaTools.GetBuildType().Contains("google") ? "google" : "amazon", Debug.isDebugBuild);
        }
        InitNotificationManager(true);

        string buildType = AJavaTools.GetBuildType();
        string appId = "com.example.wasteland";
        // Only the exact build type "amazon" gets the suffixed app id.
        if (buildType.Equals("amazon"))
        {
            appId += "_amazon";
        }
        GWalletHelper.SetupGWallet(appId);
        GWalletHelper.SetupPrestitial("prestitial_bg", "prestitial_benefits", "bronze", "silver", "gold", "platinum");
        GWalletHelper.SetupGGN("wasteland", buildType, "ggn", "ggnbadge");
        // Sizes come from integer division of the screen size; on a 1280x720 screen the button is
        // 256x80 and the badge is 109x34, since 3840/35 and 2160/63 are truncated.
        GWalletHelper.SetupGGNButton(Screen.width / 5, Screen.height / 9, 21, 0, 0, 0, 0);
        GWalletHelper.SetupGGNBadge(Screen.width * 3 / 35, Screen.height * 3 / 63, 53, 0, 0, 0, 0);

        base.gameObject.AddComponent("GWalletHelper");
    }

    public void InitIAP()
    {
        if (RemotePurchase.Instance.IsAvailable())
            RemotePurchase.Instance.InitIAP();
    }

    /// <summary>
    /// Development builds jump to GS_DebugBegin, which builds the menu without loading a scene;
    /// otherwise a finished rookie tutorial leads to the main menu, and an unfinished one starts
    /// the tutorial. The last condition is the exact negation of the one before it, so it covers
    /// every remaining case.
    /// </summary>
    private void StartGame()
    {
        if (_isdevelopmentBuild)
        {
            AreaId = 1;
            LevelID = 0;
            SetGameState(GameState.GS_DebugBegin);
        }
        else if (TutorialManager.Instance.FinishedRookieTutorial)
        {
            AreaId = 1;
            LevelID = 0;
            SetGameState(GameState.GS_MainMenuInit);
        }
        else if (!TutorialManager.Instance.FinishedRookieTutorial)
        {
            StartTutorial();
        }
    }

    /// <summary>
    /// Requests for the state already active are dropped, and several requests before the next
    /// LateUpdate keep only the last one that passes the check. From GS_MainMenu, asking for
    /// GS_Ready and then GS_MainMenu still switches to GS_Ready, because the second request is
    /// compared with _gameState, not _nextState.
    /// </summary>
    public void SetGameState(GameState state)
    {
        if (_gameState != state)
        {
            _nextState = state;
            _changeState = true;
        }
    }

    private void DestroyLevel()
    {
        GameObject combatSceneRoot = GameObject.Find("CombatSceneRoot");
        if (combatSceneRoot)
        {
            UnityEngine.Object.Destroy(combatSceneRoot);
        }
        if (_levelRootTransform)
        {
            UnityEngine.Object.Destroy(_levelRootTransform.gameObject);
        }
        if (_spawnPoolRoot)
        {
            UnityEngine.Object.Destroy(_spawnPoolRoot.gameObject);
        }
        if (_UIPoolRoot)
        {
            UnityEngine.Object.Destroy(_UIPoolRoot.gameObject);
        }
        _level = null;
        _player = null;
        _levelRootTransform = null;
        _spawnPoolRoot = null;
        _UIPoolRoot = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Runs on scaled time, so pausing becomes available 1.5 game seconds after play starts.
    /// </summary>
    private IEnumerator EnablePausing()
    {
        yield return new WaitForSeconds(1.5f);
        HUDManager.Instance.startPausing = true;
    }

    /// <summary>
    /// Runs from LateUpdate just after _gameState changes. GS_MainMenuInit only starts the scene
    /// load and OnLevelWasLoaded does the building, while GS_DebugBegin builds at once without a
    /// load. GS_Lose adds the run's miles and requests a save before the result menu opens.
    /// EventOnEnterState fires for every state, including ones with no case here.
    /// </summary>
    private void OnStateChanged(GameState state)
    {
        // A value of -1 keeps the screen awake on every state change.
        Screen.sleepTimeout = -1;
        switch (state)
        {
            case GameState.GS_MainMenuInit:
                SceneManager.Instance.GotoScene(SceneManager.LoadingIndication.QUICK_LOAD, SceneManager.LoadingMode.UNLOAD_CURRENT, "combatScene");
                break;
            case GameState.GS_MainMenu:
                BGMusic.Instance.PlayOnMainMenu();
                HUDManager.Instance.startPausing = false;
                break;
            case GameState.GS_Lose:
                _playerProfile.PlayerAchievement.TotalMileage += _player.SelfCarState.GetMiles;
                Save();
                InGameMenuController.Instance.OpenResultMenu();
                TaskManager.Instance.ChangeCompleteTask();
                HUDManager.Instance.startPausing = false;
                break;
            case GameState.GS_Revive:
                HUDManager.Instance.Pause();
                ReviveMenuController.Instance.OpenReviveMenu();
                HUDManager.Instance.startPausing = false;
                break;
            case GameState.GS_Ready:
                break;
            case GameState.GS_Play:
                // Only a GS_Play reached from GS_Ready shows the record panels and moves the
                // on-car weapon back to its local origin after PlayerCarLaunch parked it far away;
                // entering from GS_Revive skips all of this.
                if (_previousState == GameState.GS_Ready)
                {
                    HUDManager.Instance.ShowYourRecordPanel();
                    HUDManager.Instance.CheckAndShowSuperNitrogenUI();
                    (Instance.Fcs.GetUsingOnCarWeapon() as OnCarWeapon).GameObject.transform.localPosition = Vector3.zero;
                }
                HUDManager.Instance._btnPause.Hide(false);
                StartCoroutine(EnablePausing());
                break;
            case GameState.GS_DebugBegin:
                OnEnterState(GameState.GS_MainMenuInit);
                break;
        }
        if (EventOnEnterState != null)
        {
            EventOnEnterState(state);
        }
    }

    /// <summary>
    /// Acts only on GS_MainMenuInit. It creates fresh level, spawn-pool and UI-pool roots, then
    /// builds players before managers and the level, which is why the level is passed to the car
    /// afterwards. Reset needs the car, level and fire control all present. A pending _autoPlay
    /// from StartTutorial starts a run after 0.3 seconds instead of showing the menu.
    /// </summary>
    private void OnEnterState(GameState state)
    {
        if (state == GameState.GS_MainMenuInit)
        {
            // Compiles every loaded shader up front.
            Shader.WarmupAllShaders();
            GameObject levelRoot = new GameObject();
            levelRoot.name = "LevelRoot";
            levelRoot.transform.position = Vector3.zero;
            levelRoot.transform.localPosition = Vector3.zero;
            _levelRootTransform = levelRoot.transform;
            _spawnPoolRoot = new GameObject("SpawnPool").transform;
            _UIPoolRoot = new GameObject("UIPoolRoot").transform;
            InitPlayers();
            InitManagers(_areaId, _levelID);
            InitLevel(_areaId, _levelID);
            _player.SetLevel(_level);
            Reset();
            PrepareBillboard();
            // The star count is recorded as the last-change baseline only once per profile.
            if (!_playerProfile.PlayerAchievement._isInitLastChange)
            {
                _playerProfile.PlayerAchievement._lastChangeStar = _playerProfile.CurrentStar;
                _playerProfile.PlayerAchievement._isInitLastChange = true;
            }
            if (SceneManager.Instance != null)
            {
                SceneManager.Instance.HideAll();
            }
            StoreController.Instance.Init(_playerProfile, StoreDatabase);
            if (_autoPlay)
            {
                _autoPlay = false;
                Invoke("PlayGame", 0.3f);
            }
            else
            {
                SetGameState(GameState.GS_MainMenu);
            }
        }
    }

    /// <summary>
    /// Unity calls this after each scene load; it is ignored while SceneManager reports a load
    /// still in progress, and otherwise re-enters the current state to build the level.
    /// </summary>
    public void OnLevelWasLoaded(int level)
    {
        if (!SceneManager.Instance.IsLoadingScene())
        {
            OnEnterState(_gameState);
        }
    }

    /// <summary>
    /// In non-development builds the level is not ticked on frames where
    /// SceneManager.CheckSceneLoaded returns true; only GS_Play advances the level.
    /// </summary>
    private void Update()
    {
        if (_pause)
        {
            return;
        }
        if (!_isdevelopmentBuild && SceneManager.Instance.CheckSceneLoaded())
        {
            return;
        }
        switch (_gameState)
        {
            case GameState.GS_Play:
                _level.Update();
                break;
            case GameState.GS_Ready:
                break;
        }
    }

    /// <summary>
    /// A pending save is written before the pause check, so saves still happen while paused, but
    /// state changes wait until Resume. The previous state is recorded before switching so
    /// OnStateChanged can compare them.
    /// </summary>
    private void LateUpdate()
    {
        if (_savePending)
        {
            _savePending = false;
            SaveImmediately();
        }
        if (_pause)
        {
            return;
        }
        if (_changeState)
        {
            _changeState = false;
            _previousState = _gameState;
            _gameState = _nextState;
            OnStateChanged(_gameState);
        }
    }

    [ContextMenu("New Game")]
    public void NewGame()
    {
        Debug.Log("Loading Initial save");
        _playerProfile.SetCurrency(150);
        _playerProfile.CurrentStar = 0;
        _playerProfile.OnCarWeaponLevel = 0;
        _playerProfile.InCarWeaponLevel = 0;
        _playerProfile.NitrogenLevel = 0;
        _playerProfile.ShockLevel = 0;
        _playerProfile.RepairKitLevel = 0;
        _playerProfile.SCBagLevel = 0;
        _playerProfile.PlayerInventory.Reset();
        _playerProfile.PlayerAchievement.Reset();
        _reviveTimes = 0;
        _playerProfile.EquipItemVehicle(ItemDatabase["car01"]);
        _playerProfile.PlayerInventory.AddItem(ItemDatabase["car01"]);
        _playerProfile.PlayerInventory.AddItem(Instance.ItemDatabase["Nitro"], 0);
        _playerProfile.EquipSkillItem(Instance.ItemDatabase["Nitro"]);
        _playerProfile.PlayerInventory.AddItem(Instance.ItemDatabase["Shock"], 0);
        _playerProfile.EquipSkillItem(Instance.ItemDatabase["Shock"]);
        _playerProfile.EquipItemWeapon(ItemDatabase["weapon01"]);
        _playerProfile.PlayerInventory.AddItem(ItemDatabase["weapon01"]);
        _playerProfile.AddWeaponBullet(ItemDatabase["weapon01"], 0);
        _playerProfile.EquipItemWeapon(ItemDatabase["InCarWeapon_1"]);
        _playerProfile.PlayerInventory.AddItem(ItemDatabase["InCarWeapon_1"]);
        _playerProfile.AddWeaponBullet(ItemDatabase["InCarWeapon_1"], 0);
        Save();
    }

    /// <summary>
    /// Only flags the write; LateUpdate performs it through SaveImmediately.
    /// </summary>
    public void Save()
    {
        Debug.Log("Save Game...");
        _savePending = true;
    }

    [ContextMenu("Save Game")]
    public bool SaveImmediately()
    {
        lock (lockObject)
        {
            SaveDocument saveDocument = new SaveDocument();
            saveDocument.Version = SAVE_VERSION_CURRENT;
            Save(saveDocument.Root, saveDocument);
            return saveDocument.Save(SaveFilePath);
        }
    }

    [ContextMenu("Load Save Game")]
    public bool Load()
    {
        lock (lockObject)
        {
            SaveDocument saveDocument = SaveDocument.Load(SaveFilePath);
            if (saveDocument != null)
            {
                Load(saveDocument.Root, saveDocument);
                if (saveDocument.Version != SAVE_VERSION_CURRENT)
                {
                    FlurryManager.Instance.AddEvent(new FlurryEventGamePlayResultGold(new TotalGoldType(Instance.PlayerProfile.PlayerAchievement.ResultGold), new TotalGoldType(Instance.PlayerProfile.CurrentCurrency)));
                    if (!_historyVersion.Contains(saveDocument.Version))
                    {
                        _historyVersion.Add(saveDocument.Version);
                    }
                }
                return true;
            }
            NewGame();
            return false;
        }
    }

    /// <summary>
    /// Each subsystem writes into its own child SaveObject under a fixed tag. The current version
    /// is added to _historyVersion before the list is written, so every file lists the version it
    /// was written in.
    /// </summary>
    protected void Save(SaveObject saveObject, SaveDocument document)
    {
        SaveObject profileObject = new SaveObject();
        _playerProfile.Save(profileObject, document);
        saveObject[SAVE_TAG_PLAYER_PROFILE] = profileObject;
        SaveObject tutorialObject = new SaveObject();
        TutorialManager.Instance.Save(tutorialObject, document);
        saveObject[SAVE_TAG_TUTORIAL_MANAGER] = tutorialObject;
        SaveObject settingsObject = new SaveObject();
        SettingsManager.Instance.Save(settingsObject, document);
        saveObject[SAVE_TAG_SETTING_MANAGER] = settingsObject;
        SaveObject rateObject = new SaveObject();
        RateManager.Instance.Save(rateObject, document);
        saveObject[SAVE_TAG_RATE_MANAGER] = rateObject;
        saveObject[SAVE_TAG_REVIVE_INDEX] = _reviveTimes;
        if (!_historyVersion.Contains(SAVE_VERSION_CURRENT))
        {
            _historyVersion.Add(SAVE_VERSION_CURRENT);
        }
        SaveArray saveArray = new SaveArray();
        foreach (int version in _historyVersion)
        {
            saveArray.Add(version);
        }
        saveObject[SAVE_TAG_HISTORY_VERSION] = saveArray;
    }

    /// <summary>
    /// Reads the same tags Save wrote. _historyVersion is replaced only when the file holds a
    /// version array; otherwise the in-memory list is kept.
    /// </summary>
    protected void Load(SaveObject saveObject, SaveDocument document)
    {
        _playerProfile.Load(saveObject[SAVE_TAG_PLAYER_PROFILE] as SaveObject, document);
        TutorialManager.Instance.Load(saveObject[SAVE_TAG_TUTORIAL_MANAGER] as SaveObject, document);
        SettingsManager.Instance.Load(saveObject[SAVE_TAG_SETTING_MANAGER] as SaveObject, document);
        RateManager.Instance.Load(saveObject[SAVE_TAG_RATE_MANAGER] as SaveObject, document);
        _reviveTimes = (int)saveObject[SAVE_TAG_REVIVE_INDEX];
        SaveArray saveArray = (SaveArray)saveObject[SAVE_TAG_HISTORY_VERSION];
        if (saveArray != null)
        {
            _historyVersion.Clear();
            foreach (SaveValue version in saveArray)
            {
                _historyVersion.Add((int)version);
            }
        }
    }

    /// <summary>
    /// Records the ids and builds the Level from the matching LevelData, which must exist for these
    /// indexes.
    /// </summary>
    private void InitLevel(int areaId, int levelId)
    {
        _areaId = areaId;
        _levelID = levelId;
        _level = new Level(_areaList[areaId].Levels[levelId]);
    }

    private void UpdateLevel()
    {
        _level.Update();
    }

    /// <summary>
    /// Damages every live, unmounted mutant within 10 units of the bomb, using squared distance
    /// against 100 to avoid a square root. An offset of (6, 0, 7) gives 85 and takes 300 damage;
    /// (8, 0, 7) gives 113 and is skipped.
    /// </summary>
    public void BlowUpObstacles(BombController bomb)
    {
        foreach (MutantInfo mutantInfo in MutantManager.Instance.MutantInfos)
        {
            if (!(mutantInfo.Mutant != null) || mutantInfo.Mutant.IsMountOnCar || mutantInfo.Mutant.State == MutantState.STATE_DEAD)
            {
                continue;
            }
            float sqrMagnitude = (mutantInfo.MutantGO.transform.position - bomb.transform.position).sqrMagnitude;
            if (sqrMagnitude < 100f)
            {
                mutantInfo.Mutant.OnReceiveBombDamage(bomb.transform.position, 300f);
            }
        }
    }

    public BombController FindBomb()
    {
        return null;
    }

    /// <summary>
    /// Needs _player, _level and _fcs, so it is valid only after OnEnterState has built them. The
    /// car state is reset before the HP bar is sized, so the bar uses the reset MaxHP rounded down:
    /// 150.7 gives 150.
    /// </summary>
    public void Reset()
    {
        _player.SelfCarState.Reset();
        MutantManager.Instance.Reset();
        LootManager.Instance.Reset();
        AircraftManager.Instance.Reset();
        SpecialLevelManager.Instance.Reset();
        PlayerHPBarManager.Instance.Init(Mathf.FloorToInt(_player.SelfCarState.MaxHP));
        _player.Reset();
        _level.Reset();
        _fcs.Reset();
        // Ammo is emptied after the fire-control reset, so each run starts with no loaded ammo.
        _fcs.EmptyAmmo();
        PlayerHPBarManager.Instance.Reset();
        StatisticsManager.Instance.ResetCounters();
        HUDCornerTips.Instance.Reset();
        CollectiblesManager.Instance.Reset();
        ComBoManager.Instance.Reset();
        HUDManager.Instance.Reset();
        _mainCamera.GetComponent<CarCamera>().Reset();
        _mainCamera.GetComponent<CarCameraEffect>().Reset();
        ReviveMenuController.Instance.Reset();
    }

    /// <summary>
    /// Marks the rookie tutorial finished at once, so the next launch goes to the main menu even if
    /// this run is left. _autoPlay is read in OnEnterState after the scene load, so setting it
    /// after the state request is still in time.
    /// </summary>
    public void StartTutorial()
    {
        AreaId = 1;
        LevelID = 0;
        TutorialManager.Instance.Init();
        TutorialManager.Instance.FinishedRookieTutorial = true;
        TutorialManager.Instance.IsInTutorialRun = true;
        SetGameState(GameState.GS_MainMenuInit);
        _autoPlay = true;
    }

    /// <summary>
    /// Resets the run and rebuilds the start ground like GoToMainMenu, then opens the store panel
    /// over the menu.
    /// </summary>
    public void GoToStore()
    {
        SetGameState(GameState.GS_MainMenu);
        InGameMenuController.Instance.ClosePauseMenu();
        Reset();
        PrepareBillboard();
        TutorialManager.Instance.IsInTutorialRun = false;
        StoreController.Instance.ShowStorePanel();
        MainMenuManager.Instance.Show();
        SendFlurryForRetry();
    }

    /// <summary>
    /// Parameterless entry called by name through Invoke in OnEnterState and PlayAgain.
    /// </summary>
    public void PlayGame()
    {
        PlayGame(init: false);
    }

    /// <summary>
    /// Both branches request GS_Ready; init also rebuilds the players. The run's chest buffs are
    /// then taken from the profile before Reset and the launch, so the car starts with them
    /// applied.
    /// </summary>
    public void PlayGame(bool init)
    {
        if (init)
        {
            SetGameState(GameState.GS_Ready);
            InitPlayers();
        }
        else
        {
            SetGameState(GameState.GS_Ready);
        }
        // Switches the camera from the main-menu layer set by PrepareBillboard back to the in-game
        // layers.
        _mainCamera.cullingMask = _mainCamera.GetComponent<CarCamera>()._normalLayer;
        UpdateChestRewardBuffer();
        HUDManager.Instance.Init();
        Reset();
        PlayerCarLaunch();
        FlurryManager.Instance.AddEvent(new FlurryEvent1stLevel());
        FlurryManager.Instance.AddEvent(new FlurryEventGamePlayCar(new CarType(Instance.PlayerProfile.GetEquippedVehicle().Id)));
        MainMenuManager.Instance.Hide();
        TaskManager.Instance.SetCurrentTaskUnFinish();
    }

    /// <summary>
    /// Clears the buffs of the finished run and removes pooled animated UI before the state request
    /// and Reset, then rebuilds the start ground and reloads task data for the menu.
    /// </summary>
    public void GoToMainMenu()
    {
        GWalletHelper.ShowAd("BANK", 0, 0, 81);
        DisableAnimateUI();
        SoundManager.Instance.StopAll();
        InUseChestRewardBuffs.Clear();
        StatisticDebugInfo.Instance.Reset(StatisticDebugInfo.ListTypes.Current);
        SetGameState(GameState.GS_MainMenu);
        Reset();
        PrepareBillboard();
        TutorialManager.Instance.IsInTutorialRun = false;
        SendFlurryForRetry();
        MainMenuManager.Instance.Show();
        TaskManager.Instance.InitTaskData();
        TaskManager.Instance.ResetNeedShowChange();
        TaskManager.Instance.SetCurrentTaskUnFinish();
    }

    /// <summary>
    /// Logs the retry count for the session, then zeroes it for the next session.
    /// </summary>
    public void SendFlurryForRetry()
    {
        FlurryManager.Instance.AddEvent(new FlurryEventGamePlayResultChoice(new RetryType(FlurryManager.Instance.RetryTimeInASession)));
        FlurryManager.Instance.RetryTimeInASession = 0;
    }

    /// <summary>
    /// Single-core devices get quality level 1 and all others level 2; the UI texture is chosen
    /// from the level that results.
    /// </summary>
    public void AutoDetectQuality()
    {
        if (SystemInfo.processorCount == 1)
        {
            QualitySettings.SetQualityLevel(1);
        }
        else
        {
            QualitySettings.SetQualityLevel(2);
        }
        SetUIMaterial();
    }

    /// <summary>
    /// Quality levels above 1 share texture slot 1. The other slot is set to null, so quality 2
    /// uses _UITextures[1] and clears _UITextures[0], while quality 0 uses slot 0 and clears slot
    /// 1; the array needs at least two entries.
    /// </summary>
    private void SetUIMaterial()
    {
        int qualityLevel = QualitySettings.GetQualityLevel();
        if (qualityLevel > 1)
        {
            qualityLevel = 1;
        }
        _UIMaterial.SetTexture("_MainTex", _UITextures[qualityLevel]);
        _UITextures[1 - qualityLevel] = null;
    }

    /// <summary>
    /// Restores the car in place for a second chance: invulnerability, an immediate nitro boost and
    /// GS_Play. Because the previous state is GS_Revive, OnStateChanged does not show the record
    /// panels again.
    /// </summary>
    public void Revive()
    {
        _player.Reset(useSuperFortressWeapon: false);
        _player.Revive();
        _player.SelfCarState.Revive();
        _player.SelfCarState.ResetState();
        _fcs.Reset();
        _fcs.EmptyAmmo();
        HUDCornerTips.Instance.Reset();
        PlayerHPBarManager.Instance.Reset();
        _mainCamera.GetComponent<CarCamera>().Reset();
        Player.SelfCarState.EnterGodMode();
        Player.PrepareNOSEffect(true);
        Player.SelfCarState.UseNitrogen();
        HUDManager.Instance.ShowPowerupIcon(CollectiblesManager.CollectiblesType.NitroBox);
        BGMusic.Instance.PlayRandom();
        SetGameState(GameState.GS_Play);
        ComBoManager.Instance.Reset();
        HUDManager.Instance.PlayCheerSfx();
        HUDManager.Instance.Resume();
        TaskManager.Instance.BeginCheckInCombat = true;
    }

    /// <summary>
    /// Uses the current ids, so it is valid only once both have been set.
    /// </summary>
    public LevelData GetCurLevelData()
    {
        return _areaList[_areaId].Levels[_levelID];
    }

    /// <summary>
    /// Debug builds use the staging path and others the production path; both end with the build
    /// type and "v" plus the app version.
    /// </summary>
    public string UpdateUrl
    {
        get
        {
            string buildType = AJavaTools.GetBuildType();

            if (Debug.isDebugBuild)
            {
                return "http://updates.example/stage/android/generic/" + buildType + "/v" + _buildInfo.AppVersion;
            }

            return "http://updates.example/prod/android/generic/" + buildType + "/v" + _buildInfo.AppVersion;
        }
    }

    /// <summary>
    /// The same base as UpdateUrl without the version suffix.
    /// </summary>
    public string ForceUpdateUrl
    {
        get
        {
            string buildType = AJavaTools.GetBuildType();
            
            if (Debug.isDebugBuild)
            {
                return "http://updates.example/stage/android/generic/" + buildType;
            }

            return "http://updates.example/prod/android/generic/" + buildType;            
        }
    }

    /// <summary>
    /// Detaches the weapon after delay seconds and disables it one second later, both called by
    /// name through Invoke.
    /// </summary>
    public void StartDisposeWeaponAnimation(float delay)
    {
        Invoke("DisposeWeaponAnimation", delay);
        Invoke("DisableOnCarWeapon", 1f + delay);
    }

    public void DisposeWeaponAnimation()
    {
        if (Instance.Fcs.GetUsingOnCarWeapon() != null)
        {
            (Instance.Fcs.GetUsingOnCarWeapon() as OnCarWeapon).DetachBase();
        }
    }

    public void DisableOnCarWeapon()
    {
        if (Instance.Fcs.GetUsingOnCarWeapon() != null)
        {
            (Instance.Fcs.GetUsingOnCarWeapon() as OnCarWeapon).DisableMe();
        }
    }

    public GameObject StartGround => _startGround;

    /// <summary>
    /// Freezes the car's physics and places the start ground, built only if missing, 50 units
    /// behind the level root. It hooks the billboard crash, points the effect camera at LookTarget
    /// with the main-menu layers, and hides the in-game HUD, HP bar and sky until PlayerGoNormal
    /// shows them.
    /// </summary>
    private void PrepareBillboard()
    {
        Player.EnablePhysics(action: false);
        if (_startGround == null)
        {
            _startGround = UnityEngine.Object.Instantiate(_areaList[AreaId].Levels[LevelID].StartGround) as GameObject;
        }
        StartGround.transform.parent = Instance.LevelRootTransform;
        StartGround.transform.localPosition = new Vector3(0f, 0f, -50f);
        StartGround.transform.localRotation = Quaternion.identity;
        StartGround.transform.FindChild("sky_dome/skyy").animation["Take 001"].speed = 0.1f;
        StartGround.transform.FindChild("billboard").GetComponent<BillBoard>().OnCrash += OnBillboardCrash;
        StartGround.transform.FindChild("billboard_02").gameObject.SetActiveRecursively(state: true);
        _mainCamera.GetComponent<CarCamera>().enabled = false;
        _mainCamera.GetComponent<CarCameraEffect>().enabled = true;
        _mainCamera.GetComponent<CarCameraEffect>().ResetPosition();
        _mainCamera.GetComponent<CarCameraEffect>().SetTarget(StartGround.transform.FindChild("LookTarget"), setPosImmediately: true);
        _mainCamera.cullingMask = _mainCamera.GetComponent<CarCamera>()._mainMenuLayer;
        HUDManager.Instance.HideAll();
        PlayerHPBarManager.Instance.Hide();
        SimpleSky.Instance.Hide();
        TaskChestManager.Instance.Clear();
    }

    /// <summary>
    /// Plays the camera intro, spawns trailer mutants and parks the on-car weapon at (0, 10000,
    /// -10000) until GS_Play entered from GS_Ready moves it back; physics is re-enabled last.
    /// </summary>
    public void PlayerCarLaunch()
    {
        BGMusic.Instance.PlayOnTrailerLaunch();
        _mainCamera.animation.Play("player_appearance");
        MutantManager.Instance.GenerateTrailerMutants();
        (Instance.Fcs.GetUsingOnCarWeapon() as OnCarWeapon).GameObject.transform.localPosition = new Vector3(0f, 10000f, -10000f);
        string id = Instance.PlayerProfile.GetEquippedVehicle().Id;
        FlurryManager.Instance.AddEvent(new FlurryEventGamePlayStart(new CarType(id)));
        Player.EnablePhysics(action: true);
    }

    /// <summary>
    /// Hides the intact billboard, moves the effect camera onto the car's broken transform and
    /// starts every emitter under billboardExplosion.
    /// </summary>
    public void OnBillboardCrash()
    {
        StartGround.transform.FindChild("billboard_02").gameObject.SetActiveRecursively(state: false);
        _mainCamera.GetComponent<CarCameraEffect>().Target = Instance.Player.SelfCarState.BrokenTR;
        Transform explosionRoot = StartGround.transform.FindChild("billboardExplosion");
        for (int i = 0; i < explosionRoot.GetChildCount(); i++)
        {
            explosionRoot.GetChild(i).particleEmitter.emit = true;
        }
    }

    /// <summary>
    /// Hands the effect camera's target over to the driving camera, enters GS_Play and destroys the
    /// start ground so the next PrepareBillboard builds a new one.
    /// </summary>
    public void PlayerGoNormal()
    {
        CarCamera carCamera = _mainCamera.GetComponent<CarCamera>();
        carCamera.Target = _mainCamera.GetComponent<CarCameraEffect>().Target;
        carCamera.ContinueMove();
        carCamera.enabled = true;
        carCamera.animation.Stop();
        SetGameState(GameState.GS_Play);
        HUDManager.Instance.ShowHUD();
        PlayerHPBarManager.Instance.Show();
        UnityEngine.Object.Destroy(_startGround);
        _startGround = null;
        TaskManager.Instance.BeginCheckInCombat = true;
        TaskManager.Instance.ResetNeedShowChange();
        SimpleSky.Instance.Show();
        StatisticsManager.Instance.DeathType = PlayerDeathType.Count;
        InGameTaskUIController.Instance.ShowCurrentTaskTip();
    }

    public void PlayerTimeNormail()
    {
        StartCoroutine(GotoNormalTimeScale());
    }

    /// <summary>
    /// Eases timeScale toward 1 and fixedDeltaTime toward 0.03 every frame, then snaps both once
    /// timeScale is within 0.001 of 1. From a timeScale of 0.2 with a deltaTime of 0.05, one step
    /// gives 0.2 + 0.8 * 0.1 = 0.28.
    /// </summary>
    private IEnumerator GotoNormalTimeScale()
    {
        while (true)
        {
            Time.timeScale = Mathf.Lerp(Time.timeScale, 1f, Time.deltaTime * 2f);
            Time.fixedDeltaTime = Mathf.Lerp(Time.fixedDeltaTime, 0.03f, Time.deltaTime * 0.8f);
            if (Mathf.Abs(1f - Time.timeScale) < 0.001f)
            {
                break;
            }
            yield return null;
        }
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.03f;
    }

    /// <summary>
    /// InitPlayers rebuilds the car only if the equipped vehicle changed; the run itself starts
    /// after 0.3 seconds through PlayGame.
    /// </summary>
    public void PlayAgain()
    {
        TutorialManager.Instance.IsInTutorialRun = false;
        InitPlayers();
        PrepareBillboard();
        Invoke("PlayGame", 0.3f);
        MainMenuManager.Instance.Hide();
    }

    /// <summary>
    /// Moves the profile's buffs into the run's set and clears them from the profile, so they last
    /// one run. An owned item_buffer_sc_3x adds its buff and consumes the item, and the car adds
    /// only four listed buff types, each only if that type is not already present. If the profile
    /// and the car both give WeaponDamageBuff, the profile's value wins. The save records the
    /// consumed buffs.
    /// </summary>
    private void UpdateChestRewardBuffer()
    {
        InUseChestRewardBuffs.Clear();
        foreach (KeyValuePair<ChestRewardTypes, SFValueType> chestRewardBuff in PlayerProfile.ChestRewardBuffs)
        {
            InUseChestRewardBuffs.Add(chestRewardBuff.Key, chestRewardBuff.Value);
        }
        PlayerProfile.ChestRewardBuffs.Clear();
        ItemBufferData itemBufferData = Instance.ItemDatabase["item_buffer_sc_3x"] as ItemBufferData;
        if (itemBufferData != null && Instance.PlayerProfile.PlayerInventory.GetItemAmount(itemBufferData) > 0 && !InUseChestRewardBuffs.ContainsKey(itemBufferData.RewardData.Type))
        {
            InUseChestRewardBuffs.Add(itemBufferData.RewardData.Type, new SFValueType(itemBufferData.RewardData.name, itemBufferData.RewardData.Buffer1));
            Instance.PlayerProfile.PlayerInventory.RemoveItem(itemBufferData);
        }
        foreach (ChestRewardData rewardData in _player.SelfCarState.Data.RewardData)
        {
            if (!InUseChestRewardBuffs.ContainsKey(rewardData.Type) && (rewardData.Type == ChestRewardTypes.ArmorPlatingBuff || rewardData.Type == ChestRewardTypes.FastMeterFillBuff || rewardData.Type == ChestRewardTypes.SCForKillMutantsBuff || rewardData.Type == ChestRewardTypes.WeaponDamageBuff))
            {
                InUseChestRewardBuffs.Add(rewardData.Type, new SFValueType(rewardData.name, rewardData.Buffer1));
            }
        }
        Save();
    }

    /// <summary>
    /// Always takes child 0 and unparents it, which lowers the child count, so the loop ends once
    /// the UI pool root is empty.
    /// </summary>
    private void DisableAnimateUI()
    {
        GameObject uiObject = null;
        while (_UIPoolRoot.GetChildCount() > 0)
        {
            uiObject = _UIPoolRoot.GetChild(0).gameObject;
            uiObject.transform.parent = null;
            uiObject.SetActiveRecursively(state: false);
            Spawner.Destroy(uiObject);
        }
        HUDManager.Instance._yourRecordPanel.gameObject.SetActiveRecursively(state: false);
        HUDManager.Instance._breakRecordPanel.gameObject.SetActiveRecursively(state: false);
        HUDManager.Instance._superShockBtn.Hide(noTween: true);
        TutorialManager.Instance.DestroyUIDirectly();
        HPBarManager.Instance.Clear();
    }

    /// <summary>
    /// bool.Parse throws for any text other than true or false, ignoring case.
    /// </summary>
    private void onBillingSupported(string supported)
    {
        AInAppPurchase.BillingSupported = bool.Parse(supported);
        Debug.Log("Unity: onBillingSupported: " + supported);
    }

    private void onSubscriptionSupported(string supported)
    {
        AInAppPurchase.SubscriptionSupported = bool.Parse(supported);
        Debug.Log("Unity: onSubscriptionSupported: " + supported);
    }

    private void onGetUserIdResponse(string userID)
    {
        AInAppPurchase.UserID = userID;
        Debug.Log("Unity: onGetUserIdResponse: " + userID);
    }

    /// <summary>
    /// Skipped when no store controller exists yet.
    /// </summary>
    private void onGWalletSubscriptionRecommendationsChanged()
    {
        if (StoreController.Instance == null)
        {
            return;
        }

        StoreController.Instance.UpdateVIPItemState();
    }

    /// <summary>
    /// After a prestitial closes, the GGN button is set up and shown only if CAN_SHOW_GGN is true;
    /// the main-screen ad is shown for every prestitial.
    /// </summary>
    private void onGWalletDisplayDismissed(bool prestitial)
    {
        if (prestitial && CAN_SHOW_GGN)
        {
            GWalletHelper.SetupGGNButton(Screen.width / 5, Screen.height / 9, 21, 0, 0, 0, 0);
            GWalletHelper.ShowGGN();
        }
        if (prestitial)
        {
            GWalletHelper.ShowAd("MAIN_GAME_SCREEN", 0, 0, 81);
        }
    }

    /// <summary>
    /// Expects at least five pipe-separated fields: purchase id, state, product id, item type and
    /// product identifier; fewer fields throw before anything is confirmed. "PURCHASED" and
    /// "SUCCESSFUL" count as success, subscriptions go to the wallet and other items are credited
    /// through BuyHelper. A success that was not requested in this session is logged as recovered,
    /// and ConfirmPurchase runs for every state that gets that far.
    /// </summary>
    private void onPurchaseStateChange(string response)
    {
        lock (processedIDs)
        {
            Debug.Log("Unity: onPurchaseStateChange: " + response);
            string[] fields = response.Split('|');
            string purchaseId = fields[0];
            string purchaseState = fields[1];
            string productId = fields[2];
            string itemType = fields[3];
            string productIdentifier = fields[4];

            if (purchaseState.Equals("PURCHASED") || purchaseState.Equals("SUCCESSFUL"))
            {
                if (itemType.ToLower().Equals("subscription"))
                {
                    Debug.Log("TODO HANDLE PURCHASED SUBSCRIPTION: " + productIdentifier);
                    GWallet.Subscribe(productIdentifier, AInAppPurchase.UserID);
                    AFlurry.LogEvent("SUBSCRIPTION_PURCHASED", productId);
					if(productId.ToLower().Contains("gold"))
					{
						AAds.Tapjoy.ActionComplete(LocalizationHelper.getTapjoyPPAID);
					}
                }
                else
                {
                    Debug.Log("BuyProduct() succeeded, productIdentifier: " + productId);
                    if (StoreController.Instance)
                    {
                        StoreController.Instance.BuyHelper.OnIAPPurchaseSucceeded(productId);
                        StoreController.Instance.ResetAllIapCard();
                        AFlurry.LogEvent("WH_buy_iap_since030", productId);
                    }
                }

                if (!AInAppPurchase.RequestedIAP)
                {
                    AFlurry.LogEvent("IAP_RECOVERED", new string[4]
                    {
                        "product",
                        productId,
                        "device",
                        AJavaTools.IsTablet() ? "tablet" : "phone"
                    });
                }
            }
            else if (purchaseState.Equals("CANCELED"))
            {
                if (StoreController.Instance != null && StoreController.Instance != null)
                {
                    StoreController.Instance.ResetAllIapCard();
                    if (StoreController.Instance.BuyHelper != null)
                    {
                        StoreController.Instance.BuyHelper.BuyFailed(BuyHelper.BuyResult.FailedIAPCancelled);
                    }
                }
                Debug.Log("BuyProduct() cancelled");
            }
            else if (purchaseState.Equals("REFUNDED"))
            {
                Debug.Log("TODO HANDLE REFUNDED: " + productId + ": " + itemType);
            }

            AInAppPurchase.ConfirmPurchase(purchaseId);
        }
    }

    /// <summary>
    /// A user cancel reports FailedIAPCancelled and any other non-OK response reports FailedIAP;
    /// both reset the store's purchase cards.
    /// </summary>
    private void onRequestPurchaseResponse(string response)
    {
        Debug.Log("onRequestPurchaseResponse: " + response);
        if (response.Equals("RESULT_OK"))
        {
            Debug.Log("TODO HANDLE REQUEST BEING PROCESSED");
        }
        else if (response.Equals("RESULT_USER_CANCELED"))
        {
            if (StoreController.Instance != null && StoreController.Instance != null)
            {
                StoreController.Instance.ResetAllIapCard();
                if (StoreController.Instance.BuyHelper != null)
                {
                    StoreController.Instance.BuyHelper.BuyFailed(BuyHelper.BuyResult.FailedIAPCancelled);
                }
            }
            Debug.Log("BuyProduct() cancelled by user");
        }
        else
        {
            if (StoreController.Instance != null && StoreController.Instance != null)
            {
                StoreController.Instance.ResetAllIapCard();
                if (StoreController.Instance.BuyHelper != null)
                {
                    StoreController.Instance.BuyHelper.BuyFailed(BuyHelper.BuyResult.FailedIAP);
                }
            }
            Debug.Log("BuyProduct() failed");
        }
    }

    private void onRestoreTransactionsResponse(string response)
    {
        Debug.Log("onRestoreTransactionsResponse: " + response);
        if (response.Equals("RESULT_OK") || response.Equals("SUCCESSFUL"))
        {
            Debug.Log("TODO HANDLE RESTORE TRANSACTIONS SUCCESSFUL");
        }
        else
        {
            Debug.Log("TODO HANDLE RESTORE TRANSACTIONS FAILED");
        }
    }

    /// <summary>
    /// Convert.ToInt32 throws on a non-numeric payload before any points are credited. Points go to
    /// the wallet first; only when that returns false are they added to the local hard currency and
    /// saved. The points are cleared after crediting and the popup.
    /// </summary>
    private void onTapjoyPointsReceived(string info)
    {
        int points = Convert.ToInt32(info);
        Debug.Log("Unity: onTapjoyPointsReceived: " + points);
        if (!GWalletHelper.AddCurrency(points, "CREDIT_TAPJOY_AWARD", "Tapjoy"))
        {
            Instance.PlayerProfile.AddHardCurrency(points);
            Save();
        }
        if (PopupManager.Instance != null)
        {
            PopupManager.Instance.ShowSingleButtonPopup(LocaleManager.Instance.GetString("STR_TAPJOY_CREDITS"), points + " " + LocaleManager.Instance.GetString("STR_TAPJOY_CREDITS_AWARDED"), PopupManager.PopupType.Medium, "Ok", "CloseAllWindows", WindowManager.Instance);
        }
        AAds.Tapjoy.ClearPoints();
    }

    /// <summary>
    /// Expects four pipe-separated fields, parsed as int, text, float and float; a missing or
    /// unparsable field throws.
    /// </summary>
    private void onCustomBannerTap(string info)
    {
        string[] fields = info.Split('|');
        Debug.Log("Unity: onCustomBannerTap " + int.Parse(fields[0]) + " [" + fields[1] + "] (" + float.Parse(fields[2]) + "," + float.Parse(fields[3]) + ")");
    }

    private void onAdColonyV4VCResult(string info)
    {
        string[] fields = info.Split('|');
        Debug.Log("Unity: onAdColonyV4VCResult: " + fields[0] + ": " + Convert.ToInt32(fields[1]));
    }

    private void onBrandBoostItemReady(string itemKey)
    {
        Debug.Log("Unity: onBrandBoostItemReady: " + itemKey);
    }

    /// <summary>
    /// OnStateChanged has cases for GS_MainMenuInit, GS_MainMenu, GS_Lose, GS_Revive, GS_Ready,
    /// GS_Play and GS_DebugBegin; other values only raise EventOnEnterState.
    /// </summary>
    public enum GameState
    {
        GS_Intro = 0,
        GS_MainMenuInit = 1,
        GS_MainMenu = 2,
        GS_Menu = 3,
        GS_DebugBegin = 4,
        GS_PlayInit = 5,
        GS_Ready = 6,
        GS_Play = 7,
        GS_Lose = 8,
        GS_Revive = 9,
        GS_Win = 10,
        GS_Episode = 11
    }
}
