// Stand-in for the native plug-ins' UnitySendMessage channel (not a real plug-in).
using System;
using System.Collections.Generic;
using UnityEngine;

public class NativeMessages : MonoBehaviour
{
    static NativeMessages _instance;

    readonly List<KeyValuePair<int, Action>> _pending = new List<KeyValuePair<int, Action>>();

    public static void Send(string receiver, string method, string arg)
    {
        Post(delegate { SendNow(receiver, method, arg); });
    }

    public static void Post(Action action)
    {
        if (_instance == null)
        {
            GameObject go = new GameObject("NativeMessages");
            UnityEngine.Object.DontDestroyOnLoad(go);
            _instance = go.AddComponent<NativeMessages>();
        }
        _instance._pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
    }

    public static void SendNow(string receiver, string method, string arg)
    {
        GameObject go = string.IsNullOrEmpty(receiver) ? null : GameObject.Find(receiver);
        if (go == null)
        {
            Debug.LogWarning("NativeMessages: no receiver '" + receiver + "' for " + method);
            return;
        }
        go.SendMessage(method, arg);
    }

    void Update()
    {
        List<KeyValuePair<int, Action>> due = _pending.FindAll(p => p.Key < Time.frameCount);
        _pending.RemoveAll(p => p.Key < Time.frameCount);
        foreach (KeyValuePair<int, Action> p in due)
        {
            try
            {
                p.Value();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
