// Stand-in for the Google Analytics client: prints and keeps each event.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalytics
{
    public static readonly GoogleAnalytics instance = new GoogleAnalytics();

    public readonly List<string> Events = new List<string>();

    public void LogEvent(string category, string action)
    {
        Events.Add(category + "/" + action);
        Engine.Print("GoogleAnalytics: " + category + " / " + action);
    }
}
