// A plain stand-in for the ad SDK, not the SDK: it serves no ad, it logs each placement and keeps it in shown.
using System.Collections.Generic;
using UnityEngine;

public class GBNHZshow
{
    public static readonly GBNHZshow Instance = new GBNHZshow();
    public readonly List<string> shown = new List<string>();

    public void Show(string placement)
    {
        Debug.Log("Ad: " + placement);
        shown.Add(placement);
    }
}
