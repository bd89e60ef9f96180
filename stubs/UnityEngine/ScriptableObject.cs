// Stand-in for the Unity engine's ScriptableObject (not the real engine): plain data assets.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            SendLoadMessages(so);
            return so;
        }

        public static ScriptableObject CreateInstance(string className)
        {
            Type t = Engine.FindTypeByName(className, typeof(ScriptableObject));
            return t == null ? null : CreateInstance(t);
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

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
