using System;

/// <summary>
/// One tutorial entry (from Resources/TutorialData.json): when it fires, the hint it shows and
/// the input that closes it.
/// </summary>
[Serializable]
public class TutorialData
{
    public string Id;

    /// <summary>
    /// The hint shown.
    /// </summary>
    public string Text;

    public TutorialConditionType ConditionType;

    public bool Enable = true;

    /// <summary>
    /// ReachDistance: the mileage that opens the entry's window.
    /// </summary>
    public float ReachMile;

    /// <summary>
    /// MeetMutant: how far ahead of the car a mutant counts as met.
    /// </summary>
    public float MeetMutantDistance;

    public TutorialMutantType MutantType;

    public TurnTypes TurnType;

    /// <summary>
    /// Meet, stay and corner entries fire when their counter equals one of these.
    /// </summary>
    public int[] TriggersTimes;

    public bool PauseGame;

    public UserOperationType OperationType;

    /// <summary>
    /// Seconds (real time) before a tap may close the hint.
    /// </summary>
    public float _tapScreenEventDelay;
}
