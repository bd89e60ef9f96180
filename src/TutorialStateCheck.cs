/*
 * Checks gameplay every frame for the moment a tutorial is due, then hands off to the trigger
 * state. Update runs only in GS_Play while the player's car is not dead. It walks the enabled
 * entries of the owner's tutorial list and tests each by its condition type: a distance window, a
 * mutant coming near, a mutant riding the car, or entry into a live corner zone. Counters kept on
 * the owner tally encounters of each kind, and an entry fires when its counter equals one of the
 * entry's TriggersTimes. Firing stores the entry in TriggerTutorialData, switches the owner to
 * StateTrigger and returns at once, so at most one tutorial fires per frame.
 */
using System;
using UnityEngine;

public class TutorialStateCheck : TutorialManager.TutorialState
{
    #region Public functions
    public TutorialStateCheck()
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
    #endregion //Public functions

    #region Private functions
    /// <summary>
    /// Clears the previous pick on entering this state, so the trigger state never sees a stale
    /// entry while checking resumes.
    /// </summary>
    private void InitTutorial()
    {
        _owner.TriggerTutorialData = null;
    }

    private void FinishTutorial()
    {
    }
    #endregion //Private functions


    public override void Update()
    {
        // Outside GS_Play, or once the car is dead, nothing is checked, so no counter advances
        // then.
        if (Game.Instance.gameState == Game.GameState.GS_Play && Game.Instance.Player.SelfCarState.State != CarState.EState.Death)
        {
            foreach (TutorialData tutorialData in _owner.TutorialDataList.Items)
            {
                // Disabled entries are skipped. Only the distance case below disables its entry,
                // so entries of other kinds stay enabled and can fire again at later counts.
                if (!tutorialData.Enable)
                    continue;

                switch (tutorialData.ConditionType)
                {
                    case TutorialConditionType.ReachDistance:
                        {
                            // Distance is read through GameManagerWrapper's player, while the
                            // guard above reads Game.Instance.Player.
                            float curMile = _owner.GameManagerWrapper.Player.SelfCarState.GetMiles;
                            float reachMile = tutorialData.ReachMile;
                            // The window is 0.02 miles wide. With ReachMile 1.5, any reading from
                            // 1.5 up to but not including 1.52 fires. A frame whose reading jumps
                            // past the window misses this tutorial.
                            if (curMile >= reachMile && curMile < reachMile + 0.02f)
                            {
                                // Spaces are stripped from the Id before it is matched against the
                                // three names below.
                                string id = tutorialData.Id.Replace(" ", string.Empty);

                                // Set before the switch, because TutorialStateTrigger reads
                                // TriggerTutorialData when it is entered.
                                _owner.TriggerTutorialData = tutorialData;
                                _owner.SetTutorialState(_owner.StateTrigger);
                                // Disabling makes each distance tutorial fire once. The return
                                // below, not the state switch, is what ends this loop.
                                tutorialData.Enable = false;

                                // Only these three ids send an analytics event through
                                // FlurryManager. Any other distance tutorial fires without one.
                                if (id == "welcome")
                                {
                                    FlurryEventTutorial flurryEvent = new FlurryEventTutorial("WH_tutorial_01_welcome");
                                    FlurryManager.Instance.AddEvent(flurryEvent);
                                }
                                else if (id == "tilt")
                                {
                                    FlurryEventTutorial flurryEvent = new FlurryEventTutorial("WH_tutorial_02_tilt");
                                    FlurryManager.Instance.AddEvent(flurryEvent);
                                }
                                else if (id == "meter")
                                {
                                    FlurryEventTutorial flurryEvent = new FlurryEventTutorial("WH_tutorial_meter");
                                    FlurryManager.Instance.AddEvent(flurryEvent);
                                }
                                return;
                            }
                        }
                        break;

                    case TutorialConditionType.MeetMutant:
                        {
                            // With no mutant manager there is nothing to meet. break leaves the
                            // switch only, so the loop moves on to the next entry.
                            if (MutantManager.Instance == null)
                                break;

                            // The whole mutant list is scanned for each enabled meet entry, and
                            // the first mutant that fires ends Update.
                            foreach (MutantInfo mutantInfo in MutantManager.Instance.MutantInfos)
                            {  
                                // A mutant counts as met when it exists, is neither dead nor in
                                // the None state, is not riding the car, and its distance minus
                                // the car's is at most MeetMutantDistance. A mutant behind the car
                                // gives a negative gap and passes as well.
                                if (mutantInfo.Mutant != null 
                                    && mutantInfo.Mutant.State != Mutant.EState.Die
                                    && mutantInfo.Mutant.State != Mutant.EState.None
                                    && !mutantInfo.Mutant.IsMountOnCar 
                                    && mutantInfo.Mutant.Distance - Game.Instance.Player.SelfCarState.Distance <= tutorialData.MeetMutantDistance)
                                {
                                    // Each mutant kind pairs with one tutorial kind. Jumper and
                                    // Blood mutants both have type None and are told apart only by
                                    // the data name MutantBlood. A counter advances only while an
                                    // enabled entry of the matching kind exists.
                                    if (mutantInfo.Mutant.Data.Type == MutantTypes.ThickArmor && tutorialData.MutantType == TutorialMutantType.ThickArmor)
                                    {
                                        // HasMeetIt makes each mutant add to the count once,
                                        // however many frames it stays in range, even if two
                                        // entries of the same kind are enabled.
                                        if (!mutantInfo.Mutant.HasMeetIt)
                                        {
                                            _owner.MeetMutantThickArmorEventCount++;
                                            mutantInfo.Mutant.HasMeetIt = true;
                                        }

                                        // HasTriggerMeetTutorial stops one mutant firing twice.
                                        // With TriggersTimes {1, 3}, the first and third
                                        // thick-armour mutants met fire the tutorial, while the
                                        // second only raises the count to 2.
                                        if (!mutantInfo.Mutant.HasTriggerMeetTutorial)
                                        {
                                            // Counts are matched by equality, so a count that is
                                            // not listed never fires.
                                            for (int j = 0; j < tutorialData.TriggersTimes.Length; ++j)
                                            {
                                                if (_owner.MeetMutantThickArmorEventCount == tutorialData.TriggersTimes[j])
                                                {
                                                    mutantInfo.Mutant.HasTriggerMeetTutorial = true;
                                                    _owner.TriggerTutorialData = tutorialData;
                                                    _owner.SetTutorialState(TutorialManager.Instance.StateTrigger);
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                    else if (mutantInfo.Mutant.Data.Type == MutantTypes.None
                                        && mutantInfo.Mutant.Data._name != "MutantBlood" && tutorialData.MutantType == TutorialMutantType.Jumper)
                                    {
                                        // Same counting and firing as the thick-armour branch,
                                        // using the jumper counter.
                                        if (!mutantInfo.Mutant.HasMeetIt)
                                        {
                                            _owner.MeetMutantJumperEventCount++;
                                            mutantInfo.Mutant.HasMeetIt = true;
                                        }

                                        if (!mutantInfo.Mutant.HasTriggerMeetTutorial)
                                        {
                                            for (int j = 0; j < tutorialData.TriggersTimes.Length; ++j)
                                            {
                                                if (_owner.MeetMutantJumperEventCount == tutorialData.TriggersTimes[j])
                                                {
                                                    mutantInfo.Mutant.HasTriggerMeetTutorial = true;
                                                    _owner.TriggerTutorialData = tutorialData;
                                                    _owner.SetTutorialState(TutorialManager.Instance.StateTrigger);
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                    else if (mutantInfo.Mutant.Data.Type == MutantTypes.Explosion && tutorialData.MutantType == TutorialMutantType.Explosion)
                                    {
                                        // Same pattern, using the explosion counter.
                                        if (!mutantInfo.Mutant.HasMeetIt)
                                        {
                                            _owner.MeetMutantExplosionEventCount++;
                                            mutantInfo.Mutant.HasMeetIt = true;
                                        }

                                        if (!mutantInfo.Mutant.HasTriggerMeetTutorial)
                                        {
                                            for (int j = 0; j < tutorialData.TriggersTimes.Length; ++j)
                                            {
                                                if (_owner.MeetMutantExplosionEventCount == tutorialData.TriggersTimes[j])
                                                {
                                                    mutantInfo.Mutant.HasTriggerMeetTutorial = true;
                                                    _owner.TriggerTutorialData = tutorialData;
                                                    _owner.SetTutorialState(TutorialManager.Instance.StateTrigger);
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                    else if (mutantInfo.Mutant.Data.Type == MutantTypes.None && mutantInfo.Mutant.Data._name == "MutantBlood"
                                        && tutorialData.MutantType == TutorialMutantType.Blood)
                                    {
                                        // Same pattern, using the blood counter, for the None-type
                                        // mutant named MutantBlood.
                                        if (!mutantInfo.Mutant.HasMeetIt)
                                        {
                                            _owner.MeetMutantBloodEventCount++;
                                            mutantInfo.Mutant.HasMeetIt = true;
                                        }

                                        if (!mutantInfo.Mutant.HasTriggerMeetTutorial)
                                        {
                                            for (int j = 0; j < tutorialData.TriggersTimes.Length; ++j)
                                            {
                                                if (_owner.MeetMutantBloodEventCount == tutorialData.TriggersTimes[j])
                                                {
                                                    mutantInfo.Mutant.HasTriggerMeetTutorial = true;
                                                    _owner.TriggerTutorialData = tutorialData;
                                                    _owner.SetTutorialState(TutorialManager.Instance.StateTrigger);
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;

                    case TutorialConditionType.StayMutant:
                        {
                            // As in the meet case, a missing manager skips this entry.
                            if (MutantManager.Instance == null)
                                break;

                            foreach (MutantInfo mutantInfo in MutantManager.Instance.MutantInfos)
                            {
                                // Stay conditions look only at live mutants that are riding the
                                // car.
                                if (mutantInfo.Mutant != null 
                                    && mutantInfo.Mutant.State != Mutant.EState.Die 
                                    && mutantInfo.Mutant.State != Mutant.EState.None 
                                    && mutantInfo.Mutant.IsMountOnCar)
                                {
                                    var anchorPos = mutantInfo.Mutant.AnchorPos;
                                    // Only a positive AnchorPos counts, so mutants anchored at
                                    // zero or below are never tallied here.
                                    if (anchorPos > 0)
                                    {
                                        if (mutantInfo.Mutant.Data.Type == MutantTypes.ThickArmor && tutorialData.MutantType == TutorialMutantType.ThickArmor)
                                        {
                                            // HasHandleMountOnCar counts each mounted mutant once
                                            // and is separate from HasMeetIt, so one mutant can
                                            // add to both a meet and a stay counter.
                                            if (!mutantInfo.Mutant.HasHandleMountOnCar)
                                            {
                                                _owner.StayMutantThickArmorEventCount++;
                                                mutantInfo.Mutant.HasHandleMountOnCar = true;
                                            }

                                            // HasTriggerStayTutorial keeps one mounted mutant from
                                            // firing this tutorial twice.
                                            if (!mutantInfo.Mutant.HasTriggerStayTutorial)
                                            {
                                                for (int j = 0; j < tutorialData.TriggersTimes.Length; ++j)
                                                {
                                                    if (_owner.StayMutantThickArmorEventCount == tutorialData.TriggersTimes[j])
                                                    {
                                                        mutantInfo.Mutant.HasTriggerStayTutorial = true;
                                                        _owner.TriggerTutorialData = tutorialData;
                                                        _owner.SetTutorialState(TutorialManager.Instance.StateTrigger);
                                                        return;
                                                    }
                                                }
                                            }
                                        }
                                        else if (mutantInfo.Mutant.Data.Type == MutantTypes.None
                                            && tutorialData.MutantType == TutorialMutantType.Jumper)
                                        {
                                            if (!mutantInfo.Mutant.HasHandleMountOnCar)
                                            {
                                                _owner.StayMutantJumperEventCount++;
                                                mutantInfo.Mutant.HasHandleMountOnCar = true;
                                            }

                                            if (!mutantInfo.Mutant.HasTriggerStayTutorial)
                                            {
                                                for (int j = 0; j < tutorialData.TriggersTimes.Length; ++j)
                                                {
                                                    if (_owner.StayMutantJumperEventCount == tutorialData.TriggersTimes[j])
                                                    {
                                                        mutantInfo.Mutant.HasTriggerStayTutorial = true;
                                                        _owner.TriggerTutorialData = tutorialData;
                                                        _owner.SetTutorialState(TutorialManager.Instance.StateTrigger);
                                                        return;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;

                    case TutorialConditionType.MeetCorner:
                        {
                            // A corner counts when the car is alive, IsInCorner is still false and
                            // the car is in a live corner zone. The flag set below blocks
                            // recounting on later frames and for later entries in this same frame.
                            if (_owner.CarControllerWrapper.SelfCarState.State != CarState.EState.Death 
                                && !_owner.IsInCorner 
                                && _owner.CarControllerWrapper.CorneringState == CarController.CarCorneringState.InLiveCornerZone)
                            {
                                // A corner whose type is None is tallied in
                                // MeetCornerLeftEventCount.
                                if (_owner.CarControllerWrapper.CornerType == TurnTypes.None && tutorialData.TurnType == TurnTypes.None)
                                {
                                    _owner.MeetCornerLeftEventCount++;
                                    _owner.IsInCorner = true;

                                    // With TriggersTimes {2}, the first such corner makes the
                                    // count 1 and nothing fires, and the second makes it 2 and
                                    // fires.
                                    for (int j = 0; j < tutorialData.TriggersTimes.Length; ++j)
                                    {
                                        if (_owner.MeetCornerLeftEventCount == tutorialData.TriggersTimes[j])
                                        {
                                            _owner.TriggerTutorialData = tutorialData;
                                            _owner.SetTutorialState(TutorialManager.Instance.StateTrigger);
                                            return;
                                        }
                                    }
                                }
                                else if (_owner.CarControllerWrapper.CornerType == TurnTypes.Right && tutorialData.TurnType == TurnTypes.Right)
                                {
                                    // Same as the left case, for right corners and their own
                                    // counter.
                                    _owner.MeetCornerRightEventCount++;
                                    _owner.IsInCorner = true;

                                    for (int j = 0; j < tutorialData.TriggersTimes.Length; ++j)
                                    {
                                        if (_owner.MeetCornerRightEventCount == tutorialData.TriggersTimes[j])
                                        {
                                            _owner.TriggerTutorialData = tutorialData;
                                            _owner.SetTutorialState(TutorialManager.Instance.StateTrigger);
                                            return;
                                        }
                                    }
                                }
                                else if (_owner.CarControllerWrapper.CornerType == TurnTypes.TShape && tutorialData.TurnType == TurnTypes.TShape)
                                {
                                    // Same again, for T-shaped corners.
                                    _owner.MeetCornerTShapeEventCount++;
                                    _owner.IsInCorner = true;

                                    for (int j = 0; j < tutorialData.TriggersTimes.Length; ++j)
                                    {
                                        if (_owner.MeetCornerTShapeEventCount == tutorialData.TriggersTimes[j])
                                        {
                                            _owner.TriggerTutorialData = tutorialData;
                                            _owner.SetTutorialState(TutorialManager.Instance.StateTrigger);
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // Condition types not listed above never fire from this state.
                    default:
                        break;
                }
            }
        }
    }
}
