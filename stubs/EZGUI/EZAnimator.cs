// Stand-in for the EZ GUI UI kit's EZAnimator (not the real kit).
using System.Collections.Generic;
using UnityEngine;

public class EZAnimator : MonoBehaviour
{
    static EZAnimator _instance;

    readonly List<EZAnimation> _animations = new List<EZAnimation>();

    internal static void Add(EZAnimation anim)
    {
        if (_instance == null)
        {
            GameObject go = new GameObject("EZAnimator");
            Object.DontDestroyOnLoad(go);
            _instance = go.AddComponent<EZAnimator>();
        }
        _instance._animations.Add(anim);
    }

    void Update()
    {
        // UI animations keep running while the game is paused (timeScale 0), as in the kit.
        float dt = Time.unscaledDeltaTime;
        EZAnimation[] current = _animations.ToArray();
        foreach (EZAnimation anim in current)
        {
            bool running = false;
            try
            {
                running = anim.Step(dt);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
            if (!running)
            {
                _animations.Remove(anim);
            }
        }
    }
}
