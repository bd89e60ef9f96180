using UnityEngine;

// Calls the methods named in methodsToInvoke on scriptWithMethodToInvoke, one after another;
// each waits its entry in delays (seconds after the previous call).
public class InvokeSequencer : MonoBehaviour
{
    public MonoBehaviour scriptWithMethodToInvoke;

    public string[] methodsToInvoke;

    public float[] delays;

    public void StartInvoke()
    {
        float time = 0f;
        for (int i = 0; i < methodsToInvoke.Length; i++)
        {
            time += delays[i];
            scriptWithMethodToInvoke.Invoke(methodsToInvoke[i], time);
        }
    }
}
