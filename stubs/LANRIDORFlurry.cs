// A plain stand-in for the analytics SDK, not the SDK: it logs each event and keeps it in events; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public class LANRIDORFlurry
{
    public static readonly LANRIDORFlurry Instance = new LANRIDORFlurry();
    public readonly List<string> events = new List<string>();

    void Log(string e)
    {
        Debug.Log("Analytics: " + e);
        events.Add(e);
    }

    public void pSetEventStr(string eventName) => Log(eventName);
    public void pSetEventKeyVal(string key, string value) => Log(key + ": " + value);
    public void pSetEventNameKeyVal(string eventName, string key, string value) => Log(eventName + ": " + key + " = " + value);
}
