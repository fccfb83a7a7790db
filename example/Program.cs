using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part, then plays the Game scene by typed commands, one a line.
/// The first argument names a file that keeps the PlayerPrefs between runs.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string prefs = args.Length > 0 ? args[0] : null;
        if (prefs != null)
            PlayerPrefs.Load(prefs);
        Scenes.Register();
        Scenes.Launch();
        Console.WriteLine(Commands.Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            Console.WriteLine(Commands.Run(line));
            if (prefs != null)
                PlayerPrefs.Save(prefs);
        }
    }
}
