using System;

// One tutorial entry (Resources/TutorialData.json).
[Serializable]
public class TutorialData
{
    public string Id;

    // The hint shown.
    public string Text;

    public TutorialConditionType ConditionType;

    public bool Enable = true;

    // ReachDistance: the mileage that opens the entry's window.
    public float ReachMile;

    // MeetMutant: how far ahead of the car a mutant counts as met.
    public float MeetMutantDistance;

    public TutorialMutantType MutantType;

    public TurnTypes TurnType;

    // Meet, stay and corner entries fire when their counter equals one of these.
    public int[] TriggersTimes;

    public bool PauseGame;

    public UserOperationType OperationType;

    // Seconds (real time) before a tap may close the hint.
    public float _tapScreenEventDelay;
}
