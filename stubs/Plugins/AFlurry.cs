// Stand-in for the Android analytics plug-in (not the real plug-in): events are logged and kept.
using System.Collections.Generic;
using UnityEngine;

public static class AFlurry
{
    // Host-facing: every event logged, oldest first.
    public static readonly List<KeyValuePair<string, string[]>> LoggedEvents = new List<KeyValuePair<string, string[]>>();

    public static void LogEvent(string eventId, string parameter)
    {
        LogEvent(eventId, new string[] { parameter });
    }

    public static void LogEvent(string eventId, string[] parameters)
    {
        LoggedEvents.Add(new KeyValuePair<string, string[]>(eventId, parameters));
        Debug.Log("[AFlurry] " + eventId + " " + string.Join(",", parameters));
    }

    public static void EndSession()
    {
        Debug.Log("[AFlurry] EndSession");
    }
}
