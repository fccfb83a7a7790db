/*
 * Tests the game against the mocked Play Games, ads and analytics services. Each test calls
 * Play.Launch, whose setup lambda runs after every service and pref is reset but before the scenes
 * start, so preset prefs, board entries and achievements are already there when the startup
 * sign-in runs. The tests then drive the game with Play's commands and check the board, the
 * achievements, the pref values, the game state and the analytics log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ServiceTests
{
    /// <summary>
    /// Maps player ids to scores on the one leaderboard the game uses.
    /// </summary>
    static Dictionary<string, long> Board() { return PlayGamesPlatform.Board("ANDROID_LEADERBOARD_ID"); }

    /// <summary>
    /// Maps achievement ids to progress, where the tests treat 100 as complete.
    /// </summary>
    static Dictionary<string, double> Achievements { get { return PlayGamesPlatform.Achievements; } }

    [Fact]
    public void SignInTakesTheLocalPlayersLeaderboardScoreWhenItIsAtLeastTheBest()
    {
        // The best local score (100) is lower than the player's board entry (300), and the higher
        // entry of 500 belongs to someone else, so only the local player's own entry must be
        // taken.
        Play.Launch(() =>
        {
            PlayerPrefs.SetInt("MaxScore", 100);
            Board()[PlayGamesPlatform.PlayerId] = 300;
            Board()["someone-else"] = 500;
        });
        Assert.True(Social.localUser.authenticated);
        Assert.Equal(300, Play.Game.MaxScore);
        Assert.Equal("TOP\n300", Play.UI.MaxScoreMesh.text);
    }

    [Fact]
    public void SignInPostsAHigherLocalBest()
    {
        // The board starts empty, so after sign-in the local best of 100 must be the entry found
        // there.
        Play.Launch(() => PlayerPrefs.SetInt("MaxScore", 100));
        Assert.Equal(100, Board()[PlayGamesPlatform.PlayerId]);
    }

    [Fact]
    public void WhenSignInFailsNothingIsReportedAndTheGameGoesOn()
    {
        // The 20 diamonds buy the next character, so that this test also covers a purchase that
        // makes no report while signed out.
        Play.Launch(() => { PlayGamesPlatform.SignInFails = true; PlayerPrefs.SetInt("TotalDiamonds", 20); });
        Play.Run("store", "char next", "buy", "play", "wait 1.5");
        Play.EndAt(60);
        Assert.Equal(GameState.GameOver, Play.Game.State);
        Assert.Equal(60, Play.Game.MaxScore);
        Assert.Empty(Board());
        Assert.Empty(Achievements);
    }

    [Fact]
    public void TheLeaderboardButtonSignsInOrShowsTheBoardAndANewBestIsPosted()
    {
        Play.Launch(() => PlayGamesPlatform.SignInFails = true);
        // The launch-time sign-in has already failed; clearing the flag lets the sign-in from the
        // leaderboard button succeed.
        PlayGamesPlatform.SignInFails = false;
        Play.Run("leaderboard", "wait 0.1");
        Assert.True(Social.localUser.authenticated);
        // The board is only shown as a console line, so output is captured around the second tap.
        // It is restored before asserting.
        TextWriter console = Console.Out;
        StringWriter shown = new StringWriter();
        Console.SetOut(shown);
        Play.Run("leaderboard");
        Console.SetOut(console);
        Assert.Contains("[Play Games] leaderboard ANDROID_LEADERBOARD_ID", shown.ToString());
        Play.StartGame();
        Play.EndAt(4);
        Assert.Equal(4, Board()[PlayGamesPlatform.PlayerId]);
    }

    [Fact]
    public void BuyingACharacterReportsItsAchievementAndTheThemeOneWhenItsBackgroundIsDone()
    {
        // Background 1 is preset as complete, so buying character 1 must also report theme 1.
        Play.Launch(() => { PlayerPrefs.SetInt("TotalDiamonds", 20); Achievements["ANDROID_BACKGROUND_ACHIEVEMENT_1"] = 100; });
        Play.Run("store", "char next", "buy", "wait 0.1");
        Assert.Equal(100, Achievements["ANDROID_CHAR_ACHIEVEMENT_1"]);
        Assert.Equal(100, Achievements["ANDROID_THEME_ACHIEVEMENT_1"]);
    }

    [Fact]
    public void CompletedCharacterAchievementsMarkThoseCharactersOwned()
    {
        // Only a complete (100) achievement marks a character as owned; 50 leaves Character2 at 0.
        Play.Launch(() => { Achievements["ANDROID_CHAR_ACHIEVEMENT_3"] = 100; Achievements["ANDROID_CHAR_ACHIEVEMENT_2"] = 50; });
        Assert.Equal(1, PlayerPrefs.GetInt("Character3"));
        Assert.Equal(0, PlayerPrefs.GetInt("Character2"));
    }

    [Fact]
    public void AGameOverPastTheLastThemesPointsReportsEveryBackgroundAchievement()
    {
        Play.Launch(() => Achievements["ANDROID_CHAR_ACHIEVEMENT_4"] = 100);
        Play.StartGame();
        Play.EndAt(200);
        for (int i = 1; i <= 4; i++)
            Assert.Equal(100, Achievements["ANDROID_BACKGROUND_ACHIEVEMENT_" + i]);
        Assert.Equal(100, Achievements["ANDROID_THEME_ACHIEVEMENT_4"]);
    }

    [Fact]
    public void AFinishedVideoResumesAfterTheUnpauseCountdownWithHalfTheTimerOnce()
    {
        Play.Launch();
        Play.StartGame();
        Play.Mistake();
        Play.Run("continue", "wait 0.1");
        Assert.Equal(GameState.Unpause, Play.Game.State);
        Assert.True(Play.UI.CountdownUnpause.activeSelf && !Play.UI.CountdownMenu.activeSelf);
        // A finished video first goes to the unpause countdown with the timer at 5. After 3
        // seconds play resumes, and a second mistake goes straight to game over because the
        // continue is already used.
        Assert.Equal(5f, Timer.instance.currentTime);
        Play.Run("wait 3");
        Assert.Equal(GameState.InGame, Play.Game.State);
        Assert.True(Timer.instance.isOn && Play.Game.UsedContinue());
        Play.Mistake();
        Assert.Equal(GameState.GameOver, Play.Game.State);
    }

    [Fact]
    public void ASkippedVideoGivesNothingAndTheOfferCountsOn()
    {
        Play.Launch(() => Advertisement.result = ShowResult.Skipped);
        Play.StartGame();
        Play.Mistake();
        Play.Run("continue", "wait 0.1");
        // A skipped video leaves the continue countdown running, and 4 more seconds end the game.
        Assert.Equal(GameState.Countdown, Play.Game.State);
        Play.Run("wait 4");
        Assert.Equal(GameState.GameOver, Play.Game.State);
    }

    [Fact]
    public void WithNoAdReadyNoContinueIsOfferedAndNoBonus()
    {
        Play.Launch(() => Advertisement.ready = false);
        Play.StartGame();
        Play.RightTaps(10);
        Play.Mistake();
        Assert.Equal(GameState.GameOver, Play.Game.State);
        // With no ad ready, the mistake goes straight to game over and the bonus button cannot be
        // used.
        Assert.Contains("the BonusButton button is not interactable", Play.Run("bonus"));
    }

    [Fact]
    public void TheBonusVideoAddsHalfTheMatchDiamondsRoundedUpFromTenPoints()
    {
        Play.Launch();
        Play.StartGame();
        Play.EndAt(9);
        // At 9 points the bonus is unavailable, but at 10 points it pays out. The prefs start
        // empty, so the 2 in TotalDiamonds is the whole total after the match and the bonus.
        Assert.Contains("the BonusButton button is not interactable", Play.Run("bonus"));
        Play.Run("gameover store", "play", "wait 1.5");
        Play.EndAt(10);
        Play.Run("bonus", "wait 0.1");
        Assert.Equal("2", Play.UI.CoinsBonus.text);
        Assert.Equal(2, PlayerPrefs.GetInt("TotalDiamonds"));
        Assert.True(Play.UI.MoneyBonusMenu.activeSelf && !Play.UI.MoneyMenu.activeSelf && !Play.UI.bonusDiamondsButton.gameObject.activeSelf);
    }

    [Fact]
    public void TheInterstitialShowsAtAGameOverOnce120SecondsOfPlayAddUp()
    {
        // TimePlayed starts at 118.5. The longer 2.5 s wait in the second game should carry the
        // total past 120, so that game over shows the loaded ad, resets TimePlayed to 0 and loads
        // a new one.
        Play.Launch(() => PlayerPrefs.SetFloat("TimePlayed", 118.5f));
        Play.StartGame();
        Play.EndAt(1);
        Assert.True(AdsController.instance.interstitial.IsLoaded());
        Play.Run("gameover store", "play", "wait 2.5");
        InterstitialAd shown = AdsController.instance.interstitial;
        Play.EndAt(1);
        Assert.False(shown.IsLoaded());
        Assert.Equal(0f, PlayerPrefs.GetFloat("TimePlayed"));
        Assert.True(AdsController.instance.interstitial.IsLoaded());
    }

    [Fact]
    public void AnalyticsGetsScreensAndEventsWithScoresRoundedDownToFives()
    {
        Play.Launch();
        Play.StartGame();
        Play.EndAt(13);
        List<string> logged = Analytics.instance.Logged;
        Assert.Contains("screen Main Menu", logged);
        Assert.Contains("screen Game Over", logged);
        // A score of 13 is logged as 10. The middle field of the game-over event is not fixed, so
        // only its start and end are matched. The skip event comes from the "skip" in EndAt.
        Assert.Contains(logged, e => e.StartsWith("event Game Over / ") && e.EndsWith(" / 10 / 1"));
        Assert.Contains("event Ads / Skip / 10 / 0", logged);
        Assert.Contains("event Score / New Score / 10 / 1", logged);
        Assert.Contains("event Highscore / New Highscore / 10 / 1", logged);
    }
}
