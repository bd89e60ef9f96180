/*
 * Defines a tutorial state that overrides nothing and keeps every base TutorialState behaviour.
 */
using UnityEngine;

public class TutorialStateNone : TutorialManager.TutorialState
{
    public TutorialStateNone()
    {

    }
}
