// Stand-in for the Android analytics plugin: it logs each view and sends nothing.
using UnityEngine;

public class AndroidGoogleAnalytics
{
    public static readonly AndroidGoogleAnalytics instance = new AndroidGoogleAnalytics();

    public void SendView(string name) { Debug.Log("Analytics view: " + name); }
}
