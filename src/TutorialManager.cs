/*
 * Runs the tutorial as a small state machine, turns raw touches into tap and slide events, shows
 * and removes the hint UI, and saves the finished flags and event counters. Awake creates the
 * three states, gives each this manager as owner, and starts in StateNone. Init loads the entries
 * from Resources and switches to StateCheck. Each frame, Update reads the touch and clears
 * IsInCorner once the car has left the live corner zone. It then drops back to StateNone when the
 * tutorial run has ended during checking, and last calls the current state's Update. States reach
 * the manager through _owner and change state with SetTutorialState.
 */
using System;
using LitJson;
using UnityEngine;

// The rookie tutorial and the garage tips.
public class TutorialManager : MonoBehaviour
{
    // Base of the tutorial states; the manager runs exactly one of them each frame.
    public class TutorialState
    {
        /// <summary>
        /// Set by NewState during Awake; a state built any other way has it null.
        /// </summary>
        internal TutorialManager _owner;

        public virtual void OnEnterState()
        {
        }

        public virtual void OnExitState()
        {
        }

        /// <summary>
        /// Called by the manager's Update after touch reading and corner bookkeeping, in the same
        /// frame.
        /// </summary>
        public virtual void Update()
        {
        }
    }

    private static TutorialManager _instance;

    // Inactive hint: a SpriteText for the text and a UIButton for TapButton entries.
    public GameObject _tutorialUIPrefab;

    // Seconds a hint that does not pause the game stays on screen.
    public float _hintShowTime = 3f;

    /// <summary>
    /// In screen pixels, like touch positions; the minimum sideways travel for a slide.
    /// </summary>
    public float _slideMinMove = 60f;

    /// <summary>
    /// A touch ending between this distance and a slide raises nothing. For a move of (30, 5), 30
    /// is below 60, so it is no slide, and its length of about 30.4 is not below 20, so it is no
    /// tap.
    /// </summary>
    public float _tapMaxMove = 20f;

    private TutorialState _curState;

    private GameObject _hintUI;

    /// <summary>
    /// Only the first touch is tracked; this is written when it begins and read when it ends.
    /// </summary>
    private Vector2 _touchStart;

    public event Action EventOnUserTapScreen;

    public event Action EventOnUserSlideLeft;

    public event Action EventOnUserSlideRight;

    public event Action EventOnButtonPress;

    public static TutorialManager Instance
    {
        get
        {
            // Covers reads made before Awake has run; Awake assigns the field itself, so a later
            // manager replaces this one.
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

    // Set while the car is in a corner zone that has been counted.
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
        // Assigned directly rather than through SetTutorialState, so no OnEnterState runs for the
        // starting state.
        _curState = StateNone;
    }

    private TutorialState NewState(TutorialState state)
    {
        state._owner = this;
        return state;
    }

    // Starts the tutorial run: fresh entries, then checking.
    public void Init()
    {
        TextAsset asset = Resources.Load("TutorialData") as TextAsset;
        // Each call replaces the whole list, so Enable and the other entry fields come fresh from
        // the asset; the counters are not reset here.
        TutorialDataList = JsonMapper.ToObject<TutorialDataList>(asset.text);
        IsInCorner = false;
        SetTutorialState(StateCheck);
    }

    // Enters the given state (its OnEnterState may switch again; nothing runs after it).
    public void SetTutorialState(TutorialState state)
    {
        // Asking for the current state does nothing, so its OnExitState and OnEnterState do not
        // run again.
        if (_curState == state)
        {
            return;
        }
        TutorialState previous = _curState;
        // Assigned before the callbacks. If the new state's OnEnterState switches again, the
        // nested call exits that state and leaves _curState at the nested target.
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
            // Switched before the state update below, so StateCheck does not run in the frame the
            // run ends.
            SetTutorialState(StateNone);
        }
        _curState.Update();
    }

    // A touch ending after a mostly sideways move of _slideMinMove is a slide; near its start, a tap.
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
            // For a move of (-80, 30), 80 is at least 60 and more than 30, and x is negative, so
            // SlideLeft is raised.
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

    /// <summary>
    /// The event's current handler list arrives as a parameter, so the null check and the call see
    /// the same value.
    /// </summary>
    private static void Raise(Action handlers)
    {
        if (handlers != null)
        {
            handlers();
        }
    }

    // The hint's button (methodToInvoke).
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

    // Shows the entry's hint in place of any other.
    public void CreateTutorialUI(TutorialData data)
    {
        // Cancels the old hint's pending DestroyUI as well, so its timer cannot remove the new
        // hint early.
        DestroyUIDirectly();
        _hintUI = UnityEngine.Object.Instantiate(_tutorialUIPrefab) as GameObject;
        _hintUI.transform.parent = transform;
        // The prefab is inactive, so the copy is switched on before its text and button are found.
        _hintUI.SetActiveRecursively(true);
        _hintUI.GetComponentInChildren<SpriteText>().Text = data.Text;
        // The button stays active only for TapButton entries; any other hint hides it.
        _hintUI.GetComponentInChildren<UIButton>().gameObject.SetActiveRecursively(data.OperationType == UserOperationType.TapButton);
        if (!data.PauseGame)
        {
            // Invoke runs on scaled time. A pausing hint stays until DestroyUI or
            // DestroyUIDirectly is called.
            Invoke("DestroyUI", _hintShowTime);
        }
    }

    // Removes the hint at the end of the frame.
    public void DestroyUI()
    {
        // Stops any pending timed call, so a hint created later is not destroyed by an old timer.
        CancelInvoke("DestroyUI");
        if (_hintUI != null)
        {
            UnityEngine.Object.Destroy(_hintUI);
            _hintUI = null;
        }
    }

    // Removes the hint at once.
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
        // Flags are stored as 1 or 0; Load treats any nonzero value as true.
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

    // Missing values (an older save, or none) read as 0 / false.
    public void Load(SaveObject saveObject, SaveDocument document)
    {
        // A null save leaves every flag and counter at its current value instead of resetting it.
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
        // A null value for the key reads as 0.
        return value != null ? (int)value : 0;
    }
}
