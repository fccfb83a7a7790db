/*
 * Drives the whole game end to end through the Play helper. Each test launches it, optionally
 * seeding PlayerPrefs or the screen size in the callback given to Play.Launch, then feeds text
 * commands to Play.Run (taps, buttons, waits in seconds) and checks game state, UI objects, prefs,
 * sounds and analytics. Engine holds the scene, objects and input as static state, so a test
 * reaches into it directly where no command fits, as when holding Escape over two frames. xUnit
 * runs the tests of one class one after another, and each calls Play.Launch or Play.Reset before
 * driving the game.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void LaunchActivatesGameWithTheSavedBestAndMusicState()
    {
        // The callback seeds the prefs the game reads at start: a best of 42 shows as "TOP\n42",
        // and MusicOff = 1 puts the MusicOff sprite on the music button.
        Play.Launch(() => { PlayerPrefs.SetInt("MaxScore", 42); PlayerPrefs.SetInt("MusicOff", 1); });
        Assert.Equal("Game", Engine.scene);
        Assert.DoesNotContain(Engine.Objects, o => o.name == "Loader");
        Assert.True(Play.UI.MainMenu.activeSelf);
        Assert.Equal("TOP\n42", Play.UI.MaxScoreMesh.text);
        Assert.Equal("MusicOff", Play.UI.musicButton.sprite.name);
    }

    [Fact]
    public void PlayFillsTheLineTutorialFirstStartsTheTimerAndHintsFollowTheScore()
    {
        Play.Launch();
        // Right after play the game is still LoadingQueue with the camera's menu flag off, and 1.5
        // seconds later it is InGame with the timer running.
        Play.Run("store", "play");
        Assert.Equal(GameState.LoadingQueue, Play.Game.State);
        Assert.False(Play.Game.cameraAnimator.GetBool("menu"));
        Play.Run("wait 1.5");
        Assert.Equal(GameState.InGame, Play.Game.State);
        Assert.True(Timer.instance.isOn);
        Assert.Equal(5, QueueController.Instance.Characters.Count);
        // The line opens with a fixed non-monster, monster, non-monster, so the hints go right,
        // left, right and then both hide.
        Assert.Equal(new[] { false, true, false }, QueueController.Instance.Characters.Take(3).Select(c => c.IsMonster));
        Assert.True(Play.UI.TutorialRight.activeSelf && !Play.UI.TutorialLeft.activeSelf);
        Play.Run("right");
        Assert.True(Play.UI.TutorialLeft.activeSelf && !Play.UI.TutorialRight.activeSelf);
        Play.Run("left");
        Assert.True(Play.UI.TutorialRight.activeSelf);
        Play.Run("right");
        Assert.False(Play.UI.TutorialLeft.activeSelf || Play.UI.TutorialRight.activeSelf);
    }

    [Fact]
    public void TapsScoreRefillTheTimerAndWalkTheLine()
    {
        Play.Launch();
        Play.StartGame();
        Play.Run("wait 1");
        CharacterController first = Play.Front;
        // After a second of play the front character stands within 0.2 units of waypoint 11.
        Assert.True(Vector2.Distance(first.transform.position, QueueController.Instance.Waypoints[11].position) < 0.2f);
        // Lowering the timer to 5 makes the refill visible: a correct tap lifts it above 5.9.
        Timer.instance.currentTime = 5f;
        Play.Run("right");
        Assert.Equal(1, Play.Game.Score);
        Assert.True(Timer.instance.currentTime > 5.9f);
        Assert.True(Play.Sounded("Jump"));
        Assert.NotSame(first, Play.Front);
        Play.Run("left");
        Assert.Equal(2, Play.Game.Score);
        Assert.True(Play.Sounded("FallWater"));
        Play.Run("wait 1");
        // The first character, sent right, is standing at AlowedWaypoints[1] one second later.
        Assert.True(Vector2.Distance(first.transform.position, QueueController.Instance.AlowedWaypoints[1].position) < 0.2f);
    }

    [Fact]
    public void EveryTenthPointPlaysTheDiamondAnimation()
    {
        Play.Launch();
        Play.StartGame();
        // Nine points leave the diamond animation idle, and the tenth starts it together with the
        // BonusDiamonds sound.
        Play.RightTaps(9);
        Assert.False(Play.UI.winDiamond.isPlaying);
        Play.RightTaps(1);
        Assert.True(Play.UI.winDiamond.isPlaying && Play.Sounded("BonusDiamonds"));
    }

    [Fact]
    public void AWrongTapWaitsThenOffersAContinueThatCountsDownToGameOver()
    {
        Play.Launch();
        Play.StartGame();
        // The wrong side for the front character is right for a monster and left otherwise. After
        // 0.4 seconds the game is BeforeCountDown and ignores taps, by 0.6 seconds it is Countdown
        // showing 5, and five more seconds end it.
        Play.Run(Play.Front.IsMonster ? "right" : "left", "wait 0.4");
        Assert.Equal(GameState.BeforeCountDown, Play.Game.State);
        Assert.Contains("the tap does nothing: the game is BeforeCountDown", Play.Run("right"));
        Play.Run("wait 0.2");
        Assert.Equal(GameState.Countdown, Play.Game.State);
        Assert.Equal("5", Play.UI.CountdownTimer.text);
        Assert.Contains("the tap does nothing: the game is Countdown", Play.Run("left"));
        Play.Run("wait 5");
        Assert.Equal(GameState.GameOver, Play.Game.State);
        Assert.True(Play.UI.GameOverMenu.activeSelf && !Play.UI.CountdownMenu.activeSelf);
    }

    [Fact]
    public void AnEmptyTimerOffersTheContinue()
    {
        Play.Launch();
        Play.StartGame();
        // Without taps the timer empties within 3 seconds, and the analytics line names Timer as
        // the cause.
        Play.Run("wait 3");
        Assert.Equal(GameState.Countdown, Play.Game.State);
        Assert.Contains("event Game Over / Timer / 0 / 0", Analytics.instance.Logged);
    }

    [Fact]
    public void GameOverPaysDiamondsSavesTheBestAndUnlocksATheme()
    {
        Play.Launch(() => PlayerPrefs.SetInt("TotalDiamonds", 7));
        Play.StartGame();
        // Seven saved diamonds plus 5 for 53 points gives 12, and 12 points later pays 1 (12 to
        // 13). Both amounts fit one diamond per ten points, rounded down. Only the first run sets
        // a record, so only it unlocks a theme and the first background achievement.
        Play.EndAt(53);
        Assert.Equal("5", Play.UI.CoinsGameOver.text);
        Assert.Equal(12, PlayerPrefs.GetInt("TotalDiamonds"));
        Assert.Equal(53, Play.Game.MaxScore);
        Assert.Equal("TOP\n53", Play.UI.MaxScoreMesh.text);
        Assert.True(Play.UI.NewRecord.activeSelf && Play.UI.ThemeUnlocked.activeSelf);
        Assert.Equal(100, GooglePlayGames.PlayGamesPlatform.Achievements["ANDROID_BACKGROUND_ACHIEVEMENT_1"]);
        Assert.False(GooglePlayGames.PlayGamesPlatform.Achievements.ContainsKey("ANDROID_BACKGROUND_ACHIEVEMENT_2"));

        Play.Run("gameover store", "play", "wait 1.5");
        Play.EndAt(12);
        Assert.Equal(13, PlayerPrefs.GetInt("TotalDiamonds"));
        Assert.Equal(53, Play.Game.MaxScore);
        Assert.False(Play.UI.NewRecord.activeSelf || Play.UI.ThemeUnlocked.activeSelf);
    }

    [Fact]
    public void PauseStopsTimeUntilResumedByButtonOrBackKey()
    {
        Play.Launch();
        Play.StartGame();
        Play.Run("pause");
        float left = Timer.instance.currentTime;
        Assert.Contains("the tap does nothing: the game is Paused", Play.Run("right", "wait 2"));
        Assert.Equal(left, Timer.instance.currentTime);
        Assert.True(Play.UI.PauseMenu.activeSelf && !Play.UI.Gameplay.activeSelf);
        Play.Run("resume");
        Assert.Equal(GameState.InGame, Play.Game.State);
        Assert.Equal(3f, Time.timeScale);
        Play.Run("back");
        Assert.Equal(GameState.Paused, Play.Game.State);
        Play.Run("back");
        Assert.Equal(GameState.InGame, Play.Game.State);
        // Escape stays held through two frames but pauses only once, because Input.GetKeyDown is
        // true just on the frame the key first appears in Engine.keys.
        for (int frame = 0; frame < 2; frame++)
        {
            Engine.HoldKey(KeyCode.Escape);
            Engine.Frame(Scenes.FrameSeconds);
        }
        Assert.Equal(GameState.Paused, Play.Game.State);
    }

    [Fact]
    public void StoreArrowsStopAtTheEndsAndALockedCharacterIsBoughtWithEnoughDiamonds()
    {
        Play.Launch(() => PlayerPrefs.SetInt("TotalDiamonds", 30));
        StoreController store = StoreController.instance;
        Play.Run("store");
        // The store opens on the first character, so its left arrow is hidden.
        Assert.Contains("the CharacterLeft button is hidden", Play.Run("char prev"));
        Play.Run("char next", "char next");
        // The third character costs 40, more than the 30 held, so it shows grayscale and both buy
        // and play are refused.
        Assert.Equal("40", store.characterPrice.text);
        Assert.Equal("Grayscale", store.character.material.name);
        Assert.Contains("the BuyButton button is not interactable", Play.Run("buy"));
        Assert.Contains("the PlayButton button is not interactable", Play.Run("play"));
        Play.Run("char next", "char next");
        Assert.Contains("the CharacterRight button is hidden", Play.Run("char next"));
        // Three steps back from the fifth and last character reach the second one, index 1. It
        // costs 20, leaving 10 of the 30.
        Play.Run("char prev", "char prev", "char prev", "buy");
        Assert.Equal(10, PlayerPrefs.GetInt("TotalDiamonds"));
        Assert.False(store.buyButtonObj.activeSelf);
        Assert.Equal("Normal", store.character.material.name);
        Play.Run("play", "wait 1.5");
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedCharacter"));
        Assert.Equal("Ricky", Play.Front.name);
    }

    [Fact]
    public void AThemeUnlocksByBestScoreAndSetsBackgroundMonstersAndFallSound()
    {
        Play.Launch(() => PlayerPrefs.SetInt("MaxScore", 100));
        // With a best of 100 the fourth theme needs 150 points and cannot be played, while the
        // third, index 2, can. It sets PartyBG, a Nerd second in line and the FallGarbage sound.
        Play.Run("store", "theme next", "theme next", "theme next");
        Assert.Equal("150 POINTS TO UNLOCK", StoreController.instance.backgroundUnlockText.text);
        Assert.Contains("the PlayButton button is not interactable", Play.Run("play"));
        Play.Run("theme prev", "play", "wait 1.5");
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedBackground"));
        Assert.Equal("PartyBG", QueueController.Instance.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Nerd", QueueController.Instance.Characters.ElementAt(1).name);
        Play.RightTaps(2);
        Assert.True(Play.Sounded("FallGarbage") && !Play.Sounded("FallWater"));
    }

    [Fact]
    public void MusicOffIsKeptBetweenRunsThroughThePrefsFile()
    {
        string prefs = Path.GetTempFileName();
        Play.Reset();
        // The first run reads "music" from standard input and saves the prefs to the file. The
        // second run gets no input and loads them back, so the music stays off.
        Console.SetIn(new StringReader("music\n"));
        Program.Main(new[] { prefs });
        Play.Reset();
        Console.SetIn(new StringReader(""));
        Program.Main(new[] { prefs });
        File.Delete(prefs);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("MusicOff", Play.UI.musicButton.sprite.name);
    }

    [Fact]
    public void CreditsMoveTheCameraAndTheMainMenuReturnsASecondAfterBack()
    {
        Play.Launch();
        Transform rig = CameraManager.instance.transform;
        // Credits drop the camera rig below y = -10 within 0.4 seconds. After back the main menu
        // stays hidden until the rig is back at 0, 0.4 seconds later.
        Play.Run("credits", "wait 0.4");
        Assert.True(rig.position.y < -10f && Play.UI.Credits.activeSelf && !Play.UI.MainMenu.activeSelf);
        Play.Run("credits back");
        Assert.False(Play.UI.MainMenu.activeSelf);
        Play.Run("wait 0.4");
        Assert.True(Play.UI.MainMenu.activeSelf);
        Assert.Equal(0f, rig.position.y, 3);
    }

    [Fact]
    public void ANarrowScreenIsWidenedToTheMinimumWidth()
    {
        Play.Launch(() => { Screen.width = 1024; Screen.height = 768; });
        // At 1024x768 the aspect is 1.333, so a visible width of 18.08807 means an orthographic
        // size of about 6.783. At 2560x1080 the default size 5 already gives about 23.7, so the
        // size stays 5.
        Assert.Equal(18.08807f, 2 * Camera.main.orthographicSize * Camera.main.aspect, 3);
        Play.Launch(() => { Screen.width = 2560; Screen.height = 1080; });
        Assert.Equal(5f, Camera.main.orthographicSize);
    }

    [Fact]
    public void ButtonsSoundByNameAndAPercentageOverThePrizeIsTruncated()
    {
        Play.Launch();
        Play.Run("store");
        Assert.True(Play.Sounded("ButtonPress"));
        Play.Run("theme next");
        Assert.True(Play.Sounded("BackgroundSwap"));
        // Seven match diamonds at 50 percent over the prize give 3.5, kept as 3.
        Play.Game.MatchDiamonds = 7;
        Play.Game.AddPercentageOverPrize(50);
        Assert.Equal(3, PlayerPrefs.GetInt("TotalDiamonds"));
    }

    [Fact]
    public void ASecondTapWithinTheJumpIntervalIsIgnored()
    {
        Play.Launch();
        Play.StartGame();
        // Calling the button handlers directly makes the second tap land inside the jump interval,
        // so only the first scores. The same left tap through Play.Run counts.
        Play.UI.RightButton();
        Play.UI.LeftButton();
        Assert.Equal(1, Play.Game.Score);
        Play.Run("left");
        Assert.Equal(2, Play.Game.Score);
    }

    [Fact]
    public void EachIntervalOfPlayLowersTheFilterUntilANewGame()
    {
        Play.Launch();
        Play.StartGame();
        // Forty correct taps, each followed by a tenth of a second, bring the filter to 0.99. A
        // mistake and a new game through the game-over store put it back at 1.
        for (int i = 0; i < 40; i++)
        {
            Play.RightTaps(1);
            Play.Run("wait 0.1");
        }
        Assert.Equal(0.99f, Timer.instance.filter, 3);
        Play.Mistake();
        Play.Run("skip", "gameover store", "play");
        Assert.Equal(1f, Timer.instance.filter);
    }
}
