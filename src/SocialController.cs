/*
 * Connects to Google Play Games through Unity's Social API from one instance that persists across
 * scenes. Start configures and activates the platform and begins sign-in. A successful sign-in
 * loads achievements, which marks completed character achievements as unlocked in PlayerPrefs, and
 * loads the leaderboard to reconcile it with the local MaxScore. Each unlock method reports 100
 * percent progress and reloads achievements on success. When a character or background achievement
 * is reported while the other one of the same index is already completed in the loaded list, that
 * index's theme achievement is reported too.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class SocialController : MonoBehaviour
{
    public static SocialController instance;
    
    /// <summary>
    /// Assigned in Start and read by every leaderboard call, so those calls require Start to have
    /// run.
    /// </summary>
    string leaderboardId;

    string leaderboardIdAndroid = "ANDROID_LEADERBOARD_ID";
    string leaderboardIdiOS = "highscore";
	
    /// <summary>
    /// Null until the first achievements load arrives; UnlockThemesAndChars runs only from that
    /// callback, and the unlock methods check for null before reading it.
    /// </summary>
    List <IAchievement> loadedAchievements;

    List<string> permissions = new List<string>()
    {
        "publish_actions"
    };

    public string [] androidCharAchievements = 
    {
        "",
        "ANDROID_CHAR_ACHIEVEMENT_1",
        "ANDROID_CHAR_ACHIEVEMENT_2",
        "ANDROID_CHAR_ACHIEVEMENT_3",
        "ANDROID_CHAR_ACHIEVEMENT_4"
    };

    public string [] androidBackgroundAchievements = 
    {
        "",
        "ANDROID_BACKGROUND_ACHIEVEMENT_1",
        "ANDROID_BACKGROUND_ACHIEVEMENT_2",
        "ANDROID_BACKGROUND_ACHIEVEMENT_3",
        "ANDROID_BACKGROUND_ACHIEVEMENT_4"
    };

    public string [] androidThemeAchievements = 
    {
        "",
        "ANDROID_THEME_ACHIEVEMENT_1",
        "ANDROID_THEME_ACHIEVEMENT_2",
        "ANDROID_THEME_ACHIEVEMENT_3",
        "ANDROID_THEME_ACHIEVEMENT_4"
    };


    public string[] IOSCharAchievsList =
    {
        "",
        "welcome.ricky",
        "she.just.wanna.dance",
        "put.on.your.jacket",
        "to.infinity"
    };

    public string[] IOSBackgroundAchievements =
    {
        "",
        "zombie.apocalypse",
        "nerds.revenge",
        "beyond.the.wall",
        "over.the.moon"
    };

    public string[] IOSThemeAchievements =
    {
        "",
        "zombie.master",
        "party.time",
        "below.zero",
        "final.frontier"
    };


    void Start () 
    {
        if (!instance)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        
        // Set before sign-in starts, because the sign-in callback loads scores with it.
        leaderboardId = leaderboardIdAndroid;
        StartGooglePlayGames();

        DontDestroyOnLoad(gameObject);
    }

    public void ShowLeaderboard ()
    {
        ShowLeaderboardGooglePlayGames();
    }

    public void PostScore (int score)
    {
        PostScoreGooglePlayGames(score);
    }

    public void LoadHighscore ()
    {
        // Example: a server score of 120 with MaxScore 100 stores 120 locally, while a server
        // score of 80 with MaxScore 100 posts 100. If no entry matches the local user, highscore
        // stays 0, so any positive MaxScore is posted.
        int highscore = 0;
        Social.LoadScores(leaderboardId, scores => 
        {
            if (scores.Length > 0) 
            {
                foreach (var score in scores) 
                {
                    // If more than one entry matches, the last one read wins.
                    if (score.userID == Social.localUser.id) 
                    {
                        Debug.Log("HIGHSCORE LEADERBOARD: " + score.formattedValue.ToString());
                        highscore = Convert.ToInt32(score.value);
                    }
                }
            }
            else
            {
                Debug.Log("No scores loaded");
                highscore = 0;
            }

            if (highscore >= PlayerPrefs.GetInt("MaxScore"))
            {
                PlayerPrefs.SetInt("MaxScore", highscore);
            }
            else
            {
                PostScore(PlayerPrefs.GetInt("MaxScore"));
            }

            // Runs inside the callback, after MaxScore has been reconciled, so the UI gets the
            // merged value.
            UIController.Instance.UpdateHighscore();
        });
    }

    void ProcessAuthentication (bool success)
    {
        if (success)
        {
            Debug.Log ("Authenticated, checking achievements");

            // Request loaded achievements, and register a callback for processing them
            Social.LoadAchievements (ProcessLoadedAchievements);

            LoadHighscore();
        }
        else
        {
            Debug.Log("Failed to authenticate");
        }
    }

    void ProcessLoadedAchievements (IAchievement[] achievements)
    {
        // The list is replaced with each result that arrives, not merged with earlier ones.
        loadedAchievements = new List<IAchievement>(achievements);


        if (achievements.Length == 0) 
        {
            Debug.Log ("Error: no achievements found");
        }
        else
        {
            Debug.Log ("Got " + achievements.Length + " achievements");
        }

        UnlockThemesAndChars();
    }

    void UnlockThemesAndChars ()
    {
        string [] charAchievements = androidCharAchievements;

        // For each completed achievement, the index of the matching character id becomes the
        // PlayerPrefs key; for example, a match at index 2 sets Character2 to 1. Background and
        // theme achievements unlock nothing here.
        loadedAchievements.FindAll (p => p.completed == true).ForEach (achievement =>
            {
                for (int i = 0; i < charAchievements.Length; i++)
                {
                    if (charAchievements[i] == achievement.id)
                    {
                        PlayerPrefs.SetInt("Character"+i.ToString(), 1);
                    }
                }
            }
        );
    }

    public void UnlockCharacterAchievement (int characterNumber)
    {
        if (!Social.localUser.authenticated)
        {
            return;
        }

        string [] charAchievs = androidCharAchievements;
        string [] backgroundAchievs = androidBackgroundAchievements;

        // ReportProgress completes asynchronously, so the theme check below reads the earlier
        // loaded list and sees the background achievement only if a previous load already had it
        // as completed.
        Social.ReportProgress(charAchievs[characterNumber],100d, success => 
        {
            if (success) 
            {
                Debug.Log("Achievment reported successfully.");
                Social.LoadAchievements(ProcessLoadedAchievements);
            }
        });

        // Example: unlocking character 3 while background 3 is already completed also reports
        // theme 3.
        if (loadedAchievements != null && loadedAchievements.Exists(p => p.id == backgroundAchievs[characterNumber] && p.completed == true))
        {
            UnlockThemeAchievement(characterNumber);
        }
    }

    public void UnlockBackgroundAchievement (int backgroundNumber)
    {
        if (!Social.localUser.authenticated)
        {
            return;
        }

        string [] charAchievs = androidCharAchievements;
        string [] backgroundAchievs = androidBackgroundAchievements;

        Social.ReportProgress(backgroundAchievs[backgroundNumber],100d, success => 
        {
            if (success) 
            {
                Debug.Log("Achievment reported successfully.");
                Social.LoadAchievements(ProcessLoadedAchievements);
            }
        });

        // Mirrors the character case: the character achievement of the same index must already be
        // completed.
        if (loadedAchievements != null && loadedAchievements.Exists(p => p.id == charAchievs[backgroundNumber] && p.completed == true))
        {
            UnlockThemeAchievement(backgroundNumber);
        }
    }

    public void UnlockThemeAchievement (int themeNumber)
    {
        if (!Social.localUser.authenticated)
        {
            return;
        }

        string [] themeAchievements = androidThemeAchievements;

        // On success the achievements are reloaded, which runs UnlockThemesAndChars again.
        Social.ReportProgress(themeAchievements[themeNumber],100d, success => 
        {
            if (success) 
            {
                Debug.Log("Achievment reported successfully.");
                Social.LoadAchievements(ProcessLoadedAchievements);
            }
        });
    }

    void StartGooglePlayGames ()
    {
        // Saved games and Google Plus are required by this configuration. It must be initialized
        // before Activate makes Play Games the Social platform and before Authenticate is called.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .EnableSavedGames()
            .RequireGooglePlus()
            .Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    public void PostScoreGooglePlayGames (int score)
    {
        // The result callback is empty, so a failed post is neither logged nor retried.
        Social.ReportScore(score, leaderboardId, success => 
        {
        });
    }

    public void ShowLeaderboardGooglePlayGames ()
    {
        // When signed out, this only starts sign-in and returns; the user must ask again after
        // sign-in succeeds to see the board.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(ProcessAuthentication);
            return;
        }

        PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardId);
    }
}
