using System;
using LitJson;
using UnityEngine;

/// <summary>
/// The rookie tutorial and the garage tips. During the tutorial run the check state watches the
/// entries of Resources/TutorialData.json and the trigger state shows a hint; the player's taps
/// and slides on the screen are turned into the input events the hints wait for.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Base of the tutorial states; the manager runs exactly one of them each frame.
    /// </summary>
    public class TutorialState
    {
        internal TutorialManager _owner;

        public virtual void OnEnterState()
        {
        }

        public virtual void OnExitState()
        {
        }

        public virtual void Update()
        {
        }
    }

    private static TutorialManager _instance;

    /// <summary>
    /// Inactive hint: a SpriteText for the text and a UIButton for TapButton entries.
    /// </summary>
    public GameObject _tutorialUIPrefab;

    /// <summary>
    /// Seconds a hint that does not pause the game stays on screen.
    /// </summary>
    public float _hintShowTime = 3f;

    /// <summary>
    /// Horizontal travel in pixels that makes a touch a slide; a touch that moves less than
    /// _tapMaxMove is a tap.
    /// </summary>
    public float _slideMinMove = 60f;

    public float _tapMaxMove = 20f;

    private TutorialState _curState;

    private GameObject _hintUI;

    private Vector2 _touchStart;

    public event Action EventOnUserTapScreen;

    public event Action EventOnUserSlideLeft;

    public event Action EventOnUserSlideRight;

    public event Action EventOnButtonPress;

    public static TutorialManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = UnityEngine.Object.FindObjectOfType(typeof(TutorialManager)) as TutorialManager;
            }
            return _instance;
        }
    }

    public TutorialState StateNone { get; private set; }

    public TutorialState StateCheck { get; private set; }

    public TutorialState StateTrigger { get; private set; }

    public TutorialData TriggerTutorialData { get; set; }

    public TutorialDataList TutorialDataList { get; private set; }

    public bool FinishedRookieTutorial { get; set; }

    public bool IsInTutorialRun { get; set; }

    public bool FinishedEquipmentSlotTip { get; set; }

    public bool FinishedSlideTip { get; set; }

    /// <summary>
    /// Set while the car is in a corner zone that has been counted.
    /// </summary>
    public bool IsInCorner { get; set; }

    public int MeetMutantJumperEventCount { get; set; }

    public int MeetMutantBloodEventCount { get; set; }

    public int MeetMutantThickArmorEventCount { get; set; }

    public int MeetMutantExplosionEventCount { get; set; }

    public int StayMutantJumperEventCount { get; set; }

    public int StayMutantThickArmorEventCount { get; set; }

    public int MeetCornerLeftEventCount { get; set; }

    public int MeetCornerRightEventCount { get; set; }

    public int MeetCornerTShapeEventCount { get; set; }

    public Game GameManagerWrapper => Game.Instance;

    public CarController CarControllerWrapper => Game.Instance.Player;

    void Awake()
    {
        _instance = this;
        StateNone = NewState(new TutorialStateNone());
        StateCheck = NewState(new TutorialStateCheck());
        StateTrigger = NewState(new TutorialStateTrigger());
        _curState = StateNone;
    }

    private TutorialState NewState(TutorialState state)
    {
        state._owner = this;
        return state;
    }

    /// <summary>
    /// Starts the tutorial run: fresh entries, then checking.
    /// </summary>
    public void Init()
    {
        TextAsset asset = Resources.Load("TutorialData") as TextAsset;
        TutorialDataList = JsonMapper.ToObject<TutorialDataList>(asset.text);
        IsInCorner = false;
        SetTutorialState(StateCheck);
    }

    /// <summary>
    /// Leaves the current state and enters the given one. A state may switch again from inside
    /// its OnEnterState, so nothing runs after the new state's OnEnterState.
    /// </summary>
    public void SetTutorialState(TutorialState state)
    {
        if (_curState == state)
        {
            return;
        }
        TutorialState previous = _curState;
        _curState = state;
        previous.OnExitState();
        state.OnEnterState();
    }

    void Update()
    {
        ReadTouch();
        // A corner counts again only after the car has left the zone.
        if (IsInCorner && (Game.Instance.Player == null || Game.Instance.Player.CorneringState != CarController.CarCorneringState.InLiveCornerZone))
        {
            IsInCorner = false;
        }
        // Once the tutorial run is over (menu, store, play again) nothing more is checked.
        if (!IsInTutorialRun && _curState == StateCheck)
        {
            SetTutorialState(StateNone);
        }
        _curState.Update();
    }

    /// <summary>
    /// A touch that ends after moving mostly sideways by _slideMinMove is a slide; one that ends
    /// near where it began is a tap.
    /// </summary>
    private void ReadTouch()
    {
        if (Input.touchCount == 0)
        {
            return;
        }
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began)
        {
            _touchStart = touch.position;
        }
        else if (touch.phase == TouchPhase.Ended)
        {
            Vector2 move = touch.position - _touchStart;
            if (Mathf.Abs(move.x) >= _slideMinMove && Mathf.Abs(move.x) > Mathf.Abs(move.y))
            {
                Raise(move.x < 0 ? EventOnUserSlideLeft : EventOnUserSlideRight);
            }
            else if (move.magnitude < _tapMaxMove)
            {
                Raise(EventOnUserTapScreen);
            }
        }
    }

    private static void Raise(Action handlers)
    {
        if (handlers != null)
        {
            handlers();
        }
    }

    /// <summary>
    /// The hint's button (methodToInvoke).
    /// </summary>
    void OnTutorialButton()
    {
        Raise(EventOnButtonPress);
    }

    public void PauseCombat()
    {
        Game.Instance.Pause(false);
    }

    public void ResumeCombat()
    {
        Game.Instance.Resume();
    }

    /// <summary>
    /// Shows the entry's hint in place of any other. The button shows only for TapButton entries;
    /// a hint that does not pause goes away by itself after _hintShowTime.
    /// </summary>
    public void CreateTutorialUI(TutorialData data)
    {
        DestroyUIDirectly();
        _hintUI = UnityEngine.Object.Instantiate(_tutorialUIPrefab) as GameObject;
        _hintUI.transform.parent = transform;
        _hintUI.SetActiveRecursively(true);
        _hintUI.GetComponentInChildren<SpriteText>().Text = data.Text;
        _hintUI.GetComponentInChildren<UIButton>().gameObject.SetActiveRecursively(data.OperationType == UserOperationType.TapButton);
        if (!data.PauseGame)
        {
            Invoke("DestroyUI", _hintShowTime);
        }
    }

    /// <summary>
    /// Removes the hint at the end of the frame.
    /// </summary>
    public void DestroyUI()
    {
        CancelInvoke("DestroyUI");
        if (_hintUI != null)
        {
            UnityEngine.Object.Destroy(_hintUI);
            _hintUI = null;
        }
    }

    /// <summary>
    /// Removes the hint at once.
    /// </summary>
    public void DestroyUIDirectly()
    {
        CancelInvoke("DestroyUI");
        if (_hintUI != null)
        {
            UnityEngine.Object.DestroyImmediate(_hintUI);
            _hintUI = null;
        }
    }

    public void Save(SaveObject saveObject, SaveDocument document)
    {
        saveObject["FinishedRookieTutorial"] = FinishedRookieTutorial ? 1 : 0;
        saveObject["FinishedEquipmentSlotTip"] = FinishedEquipmentSlotTip ? 1 : 0;
        saveObject["FinishedSlideTip"] = FinishedSlideTip ? 1 : 0;
        saveObject["MeetMutantJumperEventCount"] = MeetMutantJumperEventCount;
        saveObject["MeetMutantBloodEventCount"] = MeetMutantBloodEventCount;
        saveObject["MeetMutantThickArmorEventCount"] = MeetMutantThickArmorEventCount;
        saveObject["MeetMutantExplosionEventCount"] = MeetMutantExplosionEventCount;
        saveObject["StayMutantJumperEventCount"] = StayMutantJumperEventCount;
        saveObject["StayMutantThickArmorEventCount"] = StayMutantThickArmorEventCount;
        saveObject["MeetCornerLeftEventCount"] = MeetCornerLeftEventCount;
        saveObject["MeetCornerRightEventCount"] = MeetCornerRightEventCount;
        saveObject["MeetCornerTShapeEventCount"] = MeetCornerTShapeEventCount;
    }

    /// <summary>
    /// Missing values (an older save, or none) read as 0 / false.
    /// </summary>
    public void Load(SaveObject saveObject, SaveDocument document)
    {
        if (saveObject == null)
        {
            return;
        }
        FinishedRookieTutorial = ReadInt(saveObject, "FinishedRookieTutorial") != 0;
        FinishedEquipmentSlotTip = ReadInt(saveObject, "FinishedEquipmentSlotTip") != 0;
        FinishedSlideTip = ReadInt(saveObject, "FinishedSlideTip") != 0;
        MeetMutantJumperEventCount = ReadInt(saveObject, "MeetMutantJumperEventCount");
        MeetMutantBloodEventCount = ReadInt(saveObject, "MeetMutantBloodEventCount");
        MeetMutantThickArmorEventCount = ReadInt(saveObject, "MeetMutantThickArmorEventCount");
        MeetMutantExplosionEventCount = ReadInt(saveObject, "MeetMutantExplosionEventCount");
        StayMutantJumperEventCount = ReadInt(saveObject, "StayMutantJumperEventCount");
        StayMutantThickArmorEventCount = ReadInt(saveObject, "StayMutantThickArmorEventCount");
        MeetCornerLeftEventCount = ReadInt(saveObject, "MeetCornerLeftEventCount");
        MeetCornerRightEventCount = ReadInt(saveObject, "MeetCornerRightEventCount");
        MeetCornerTShapeEventCount = ReadInt(saveObject, "MeetCornerTShapeEventCount");
    }

    private static int ReadInt(SaveObject saveObject, string key)
    {
        SaveValue value = saveObject[key];
        return value != null ? (int)value : 0;
    }
}
