// Stand-in for the Unity engine's ScriptableObject (not the real engine): plain data assets.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        // Awake and OnEnable, as the engine sends when an asset is created or loaded.
        internal static void SendLoadMessages(ScriptableObject so)
        {
            foreach (string msg in new[] { "Awake", "OnEnable" })
            {
                for (Type t = so.GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
                {
                    MethodInfo m = t.GetMethod(msg, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (m != null)
                    {
                        try
                        {
                            m.Invoke(so, BindingFlags.DoNotWrapExceptions, null, null, null);
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                        break;
                    }
                }
            }
        }
    }
}
