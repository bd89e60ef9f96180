// The tutorial area of the scene builder: the TutorialManager, kept across scenes, and its hint.
using UnityEngine;

public static partial class SceneBuilder
{
    static partial void SetupTutorial(GameObject root)
    {
        GameObject managerObject = NewPersistent("TutorialManager");
        TutorialManager manager = managerObject.AddComponent<TutorialManager>();

        // The hint prefab is an active child of an inactive holder, so copies come out active.
        GameObject holder = NewObject("TutorialPrefabs", managerObject.transform);
        holder.SetActive(false);
        GameObject hint = NewObject("TutorialHint", holder.transform);
        // The text comes first: the manager fills the first SpriteText of the hint.
        NewText("TutorialHintText", hint.transform, "");
        UIButton button = NewLabelButton("TutorialOKBtn", hint.transform, "OK");
        button.scriptWithMethodToInvoke = manager;
        button.methodToInvoke = "OnTutorialButton";
        manager._tutorialUIPrefab = hint;
    }
}
