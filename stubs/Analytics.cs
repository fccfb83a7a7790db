// Stand-in for the analytics service: prints each screen and event and keeps them in a list.
using System;
using System.Collections.Generic;

public class Analytics
{
    public static Analytics instance = new Analytics();

    public readonly List<string> Logged = new List<string>();

    public void LogScreen(string title) { Add("screen " + title); }

    public void LogEvent(string category, string action, string label, long value = 0) { Add("event " + category + " / " + action + " / " + label + " / " + value); }

    void Add(string entry)
    {
        Logged.Add(entry);
        Console.WriteLine("[analytics] " + entry);
    }
}
