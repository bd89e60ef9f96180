using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Calls the methods named in methodsToInvoke on scriptWithMethodToInvoke, one after another.
/// Each waits its entry in delays (seconds of game time after the previous call).
/// </summary>
public class InvokeSequencer : MonoBehaviour
{
    public MonoBehaviour scriptWithMethodToInvoke;

    public string[] methodsToInvoke;

    public float[] delays;

    public void StartInvoke()
    {
        StartCoroutine(RunSequence());
    }

    private IEnumerator RunSequence()
    {
        for (int i = 0; i < methodsToInvoke.Length; i++)
        {
            float delay = i < delays.Length ? delays[i] : 0f;
            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }
            if (scriptWithMethodToInvoke == null)
            {
                yield break;
            }
            CallByName(scriptWithMethodToInvoke, methodsToInvoke[i]);
        }
    }

    private static void CallByName(MonoBehaviour target, string methodName)
    {
        for (System.Type type = target.GetType(); type != null; type = type.BaseType)
        {
            MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            if (method != null)
            {
                try
                {
                    method.Invoke(target, null);
                }
                catch (TargetInvocationException e)
                {
                    // Report the callback's own exception, not the reflection wrapper.
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }
        Debug.LogWarning("InvokeSequencer: no method " + methodName + " on " + target.GetType().Name);
    }
}
