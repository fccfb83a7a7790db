using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the player afresh as example/ does, then drives it with the player's commands.
/// </summary>
static class Play
{
    /// <summary>
    /// No prefs, services answering as by default, a 16:9 screen; setup then changes what a test needs before launch.
    /// </summary>
    public static void Launch(Action setup = null)
    {
        Reset(setup);
        Scenes.Register();
        Scenes.Launch();
    }

    /// <summary>
    /// All forgotten, as between two runs of the player.
    /// </summary>
    public static void Reset(Action setup = null)
    {
        Engine.Reset();
        AudioListener.volume = 1f;
        PlayerPrefs.DeleteAll();
        PlayGamesPlatform.Leaderboards.Clear();
        PlayGamesPlatform.Achievements.Clear();
        PlayGamesPlatform.SignInFails = false;
        Advertisement.ready = true;
        Advertisement.result = ShowResult.Finished;
        Analytics.instance.Logged.Clear();
        Screen.width = 1920;
        Screen.height = 1080;
        if (setup != null)
            setup();
    }

    public static string Run(params string[] commands) { return string.Join("\n", commands.Select(Commands.Run)); }

    public static GameManager Game { get { return GameManager.Instance; } }
    public static UIController UI { get { return UIController.Instance; } }
    public static CharacterController Front { get { return QueueController.Instance.Characters.Peek(); } }

    /// <summary>
    /// From the main menu, through the store's play button, until the line has loaded.
    /// </summary>
    public static void StartGame() { Run("store", "play", "wait 1.5"); }

    public static void RightTaps(int count)
    {
        for (int i = 0; i < count; i++)
            Run(Front.IsMonster ? "left" : "right");
    }

    public static string Mistake() { return Run(Front.IsMonster ? "right" : "left", "wait 1.6"); }

    /// <summary>
    /// Scores the points, then a wrong tap and no continue.
    /// </summary>
    public static void EndAt(int score)
    {
        RightTaps(score);
        Mistake();
        Run("skip");
    }

    public static bool Sounded(string name) { return GameObject("Music").transform.FindChild(name).GetComponent<AudioSource>().isPlaying; }

    public static GameObject GameObject(string name) { return Engine.Objects.First(o => o.name == name); }
}
