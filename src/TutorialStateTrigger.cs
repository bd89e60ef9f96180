/*
 * Shows the tutorial the check state picked and waits for the player's matching input. On entry it
 * reads TriggerTutorialData. For a pausing tutorial it subscribes a handler to the owner's event
 * for that operation type, pauses combat, and hides the pause button for every type except a
 * button tap; the tutorial UI is then built. Each handler unsubscribes itself, resumes combat,
 * destroys the UI and switches back to the check state. On exit it drops any slide handlers, may
 * log a swipe-turn analytics event and saves the game.
 */
using UnityEngine;
    
public class TutorialStateTrigger : TutorialManager.TutorialState
{
    /// <summary>
    /// Tap-screen delay: while _beginTapScreenEvent is set, Update adds real elapsed time into
    /// _elapsedTime. Once that passes the entry's _tapScreenEventDelay, _canHandleTapScreen lets
    /// UserPress act.
    /// </summary>
    private bool _beginTapScreenEvent;
    private float _timeAtLastFrame = 0;
    private float _timeAtCurrentFrame = 0;
    private float _elapsedTime = 0;
    private bool _canHandleTapScreen;

    #region Public functions
    public TutorialStateTrigger()
    {

    }

    public override void OnEnterState()
    {
        InitTutorial();
    }

    public override void OnExitState()
    {
        FinishTutorial();
    }

    public override void Update()
    {
        if (_beginTapScreenEvent == true)
        {
            // realtimeSinceStartup ignores Time.timeScale, so the delay advances even if pausing
            // slows or stops game time.
            _timeAtCurrentFrame = Time.realtimeSinceStartup;
            _elapsedTime += _timeAtCurrentFrame - _timeAtLastFrame;
            _timeAtLastFrame = _timeAtCurrentFrame;

            // With a 0.5 s delay, taps in the first half second are ignored, and the first tap
            // after that ends the tutorial.
            if (_elapsedTime > _owner.TriggerTutorialData._tapScreenEventDelay)
            {
                _canHandleTapScreen = true;
                _beginTapScreenEvent = false;
            }
        }
    }
    #endregion //Public functions

    #region Private functions
    private void InitTutorial()
    {
        TutorialData tutorialData = _owner.TriggerTutorialData;

        if (tutorialData != null)
        {
            // Outside GS_Play nothing is set up, not even the UI.
            if (Game.Instance.gameState == Game.GameState.GS_Play)
            {
                if (tutorialData.PauseGame && tutorialData.OperationType == UserOperationType.TapScreen)
                {
                    _owner.EventOnUserTapScreen += UserPress;
                    _owner.PauseCombat();
                    _beginTapScreenEvent = true;
                    // The timer starts at entry, so the first Update counts only the time since
                    // entry.
                    _timeAtLastFrame = Time.realtimeSinceStartup;
                    _timeAtCurrentFrame = 0;
                    _elapsedTime = 0;
                    _canHandleTapScreen = false;

                    // Hide pause button
                    HUDManager.Instance.HidePauseButton();
                }
                else if (tutorialData.PauseGame && tutorialData.OperationType == UserOperationType.TapButton)
                {
                    _owner.EventOnButtonPress += OnButtonPress;
                    _owner.PauseCombat();
                }
                else if (tutorialData.PauseGame && tutorialData.OperationType == UserOperationType.SlideLeft)
                {
                    _owner.EventOnUserSlideLeft += OnSlideLeft;
                    _owner.PauseCombat();

                    // Hide pause button
                    HUDManager.Instance.HidePauseButton();
                }
                else if (tutorialData.PauseGame && tutorialData.OperationType == UserOperationType.GestureRight)
                {
                    _owner.EventOnUserSlideRight += OnSlideRight;
                    _owner.PauseCombat();

                    // Hide pause button
                    HUDManager.Instance.HidePauseButton();
                }
                else if (tutorialData.PauseGame && tutorialData.OperationType == UserOperationType.GestureLeftOrRight)
                {
                    _owner.EventOnUserSlideLeft += OnSlideLeft;
                    _owner.EventOnUserSlideRight += OnSlideRight;

                    _owner.PauseCombat();

                    // Hide pause button
                    HUDManager.Instance.HidePauseButton();
                }
                else
                {
                    // A tutorial that does not pause, or has another operation type, goes straight
                    // back to checking. The UI below is still created after that switch.
                    _owner.SetTutorialState(_owner.StateCheck);
                }

                _owner.CreateTutorialUI(tutorialData);
            }
        }
    }

    private void FinishTutorial()
    {
        // Both slide handlers are removed whatever the type, covering GestureLeftOrRight, where
        // only the handler that fired removed itself.
        _owner.EventOnUserSlideLeft -= OnSlideLeft;
        _owner.EventOnUserSlideRight -= OnSlideRight;

        // The swipe-turn event is logged only for the first corner met overall: either one
        // left-counted corner with no others, or one right corner with no others.
        if (_owner.TriggerTutorialData.ConditionType == TutorialConditionType.MeetCorner 
            && _owner.TriggerTutorialData.TurnType == TurnTypes.None
            && _owner.MeetCornerLeftEventCount == 1
            && _owner.MeetCornerRightEventCount == 0
            && _owner.MeetCornerTShapeEventCount == 0)
        {
            FlurryEventTutorial flurryEvent = new FlurryEventTutorial("WH_tutorial_04_swipe_turn");
            FlurryManager.Instance.AddEvent(flurryEvent);
        }
        else if (_owner.TriggerTutorialData.ConditionType == TutorialConditionType.MeetCorner 
            && _owner.TriggerTutorialData.TurnType == TurnTypes.Right
            && _owner.MeetCornerLeftEventCount == 0
            && _owner.MeetCornerRightEventCount == 1
            && _owner.MeetCornerTShapeEventCount == 0)
        {
            FlurryEventTutorial flurryEvent = new FlurryEventTutorial("WH_tutorial_04_swipe_turn");
            FlurryManager.Instance.AddEvent(flurryEvent);
        }


        // Progress is saved on every exit from this state.
        Game.Instance.Save();
    }

    void UserPress()
    {
        // Taps before the delay has passed are ignored and leave the handler subscribed.
        if (_canHandleTapScreen)
        {
            _owner.EventOnUserTapScreen -= UserPress;
            _owner.ResumeCombat();
            _owner.DestroyUI();
            _owner.SetTutorialState(_owner.StateCheck);

            // Show pause button
            HUDManager.Instance.ShowPauseButton();
        }
    }

    void OnButtonPress()
    {
        // The pause button is left alone here, matching InitTutorial, which did not hide it for
        // button taps.
        _owner.EventOnButtonPress -= OnButtonPress;
        _owner.ResumeCombat();
        _owner.DestroyUI();
        _owner.SetTutorialState(_owner.StateCheck);
    }

    void OnSlideLeft()
    {
        // Under GestureLeftOrRight the right-slide handler stays subscribed here until
        // FinishTutorial removes it on exit.
        _owner.EventOnUserSlideLeft -= OnSlideLeft;
        _owner.ResumeCombat();
        _owner.DestroyUI();
        _owner.SetTutorialState(_owner.StateCheck);

        // Show pause button
        HUDManager.Instance.ShowPauseButton();
    }

    void OnSlideRight()
    {
        _owner.EventOnUserSlideRight -= OnSlideRight;
        _owner.ResumeCombat();
        _owner.DestroyUI();
        _owner.SetTutorialState(_owner.StateCheck);

        // Show pause button
        HUDManager.Instance.ShowPauseButton();
    }
    #endregion
}
