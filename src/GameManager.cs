/*
 * Drives the match's state machine. Update dispatches on State each frame, and Escape switches
 * between InGame and Paused. A losing move goes BeforeCountDown to Countdown, where the player
 * either takes a continue (Unpause, then back to InGame) or reaches GameOver. QueueController
 * calls BeforeStartCountDown and StartCountdown and sets QueueLoaded to begin play, while
 * UIController, Timer and the ad, audio, analytics and store singletons are told of each change.
 * Diamonds, the best score and accumulated play time persist in PlayerPrefs under TotalDiamonds,
 * MaxScore and TimePlayed. Play runs at timeScale 3, so countdowns divide deltaTime by 3 to count
 * real seconds.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// The instance.
    /// </summary>
    public static GameManager Instance;

    /// <summary>
    /// Read from PlayerPrefs on every access, so it is 0 until a first record is saved in GameOver.
    /// </summary>
    public int MaxScore
    {
        get { return PlayerPrefs.GetInt("MaxScore"); }
    }

    /// <summary>
    /// Raised by QueueController on each correct choice and reset to 0 by StartGame.
    /// </summary>
    public int Score;
    /// <summary>
    /// Diamonds earned this match: set at GameOver as Score / DiamondRate and raised further by
    /// MoreDiamonds.
    /// </summary>
    public int MatchDiamonds;
    public int DiamondRate;
    public GameState State;
    public Animator cameraAnimator;
    public GameObject CharacterTopo;

    private float timer;
    /// <summary>
    /// True once a continue has been granted this match; StartCountdown then ends the match at once
    /// instead of offering another. Cleared at GameOver.
    /// </summary>
    private bool usedContinue = false;
    private bool _queueLoaded;

    public bool QueueLoaded
    {
        get
        {
            return _queueLoaded;
        }
        set
        {
            _queueLoaded = value;

            // Setting true is how the last initial queue spawn starts play: the state switches to
            // InGame so touches are accepted, and the timer starts. Setting false only stores the
            // flag.
            if (_queueLoaded)
            {
                State = GameState.InGame;
                Timer.instance.StartTimer();
            }
        }
    }

    void Start()
    {
        // Game time runs three times faster than real time; Resume restores this same value after
        // Pause sets it to 0.
        Time.timeScale = 3.0f;
        Instance = this;
        QueueLoaded = false;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void Update()
    {
        switch (State)
        {
            case GameState.InGame:
                InGame();
                break;
            case GameState.Paused:
                Paused();
                break;
            case GameState.Countdown:
                Countdown();
                break;
            // Unpause shares the countdown ticker, and Countdown picks its outcome from State.
            // LoadingQueue, BeforeCountDown, WatchingVideo and GameOver have no case, so nothing
            // happens here in those states.
            case GameState.Unpause:
                Countdown();
                break;
        }
    }

    public void PlayCameraAnimation()
    {
        cameraAnimator.SetBool("menu", false);
    }


    public void Resume()
    {
        State = GameState.InGame;
        UIController.Instance.HidePauseScreen();
        UIController.Instance.ShowGamePlay();
        Timer.instance.ContinueTimer();
        Time.timeScale = 3.0f;
    }

    public void ContinueAfterVideo()
    {
        State = GameState.InGame;
        Timer.instance.StartTimerHalf();
        UIController.Instance.ShowCountdownUnpause(false);
        // Marks the continue as spent, so the next loss skips the offer in StartCountdown.
        usedContinue = true;
    }

    public void MoreDiamonds(){
        // Grants half the match diamonds again, rounded up: with 7 diamonds, Ceil(3.5) = 4 are
        // added, giving 11, and 4 are added to the saved total.
        int newDiamonds = (int)Mathf.Ceil(MatchDiamonds / 2f);
        MatchDiamonds += newDiamonds;
        int totalDiamonds = PlayerPrefs.GetInt("TotalDiamonds");
        totalDiamonds += newDiamonds;
        PlayerPrefs.SetInt("TotalDiamonds", totalDiamonds);

        UIController.Instance.UpdateMatchDiamonds(MatchDiamonds);
        AudioManager.instance.PlaySoundEffect(SoundEffects.BonusDiamonds);

        // Logged values are rounded down to a multiple of 5, for example 11 becomes 10.
        int matchDiamonsRounded = MatchDiamonds - (MatchDiamonds % 5);
        int totalDiamondsRounded = totalDiamonds - (totalDiamonds % 5);
        Analytics.instance.LogEvent("Ads", "More Diamonds", matchDiamonsRounded.ToString(), 1);
        Analytics.instance.LogEvent("Ads", "More Diamonds Total", totalDiamondsRounded.ToString(), 1);
    }

    void Paused()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Resume();
        }
    }

    public void Pause()
    {
        State = GameState.Paused;
        UIController.Instance.ShowPauseScreen();
        UIController.Instance.HideGamePlay();

        Timer.instance.StopTimer();
        // A timeScale of 0 stops scaled deltaTime, so frame-based timers such as the queue's jump
        // timer and the countdown stop too.
        Time.timeScale = 0.0f;
    }

    void InGame()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Pause();
        }
    }

    public void StartGame()
    {
        QueueLoaded = false;
        // LoadingQueue has no Update case, so nothing ticks until the queue sets QueueLoaded to
        // true.
        State = GameState.LoadingQueue;
        Score = 0;
        QueueController.Instance.CleanQueue();
        QueueController.Instance.UpdateTheme();
        QueueController.Instance.LoadInitialCharacters();
        Timer.instance.ClearTimer();
        CharacterTopo.SetActive(true);
    }

    public void GameOver()
    {
        UIController.Instance.ShowTutorial(false);
        // Only a match in the Countdown state ends here; in any other state the call does nothing
        // beyond hiding the tutorial.
        if (State != GameState.Countdown)
            return;

        Analytics.instance.LogScreen("Game Over");

        State = GameState.GameOver;
        Timer.instance.StopTimer();
        UIController.Instance.ShowGameOver();
        QueueController.Instance.CleanQueue();
        // Integer division with a DiamondRate that must be non-zero: for example Score 47 and
        // DiamondRate 10 give 4 diamonds.
        MatchDiamonds = Score / DiamondRate;
        int totalDiamonds = PlayerPrefs.GetInt("TotalDiamonds");
        totalDiamonds += MatchDiamonds;
        UIController.Instance.UpdateMatchDiamonds(MatchDiamonds);
        PlayerPrefs.SetInt("TotalDiamonds", totalDiamonds);
        AudioManager.instance.PlaySoundEffect(SoundEffects.GameOver);

        // ScoreToNextTheme reads MaxScore before it is updated below, so Score >= unlock means
        // this match crossed the next theme threshold; 0 means every theme is already unlocked.
        int unlock = StoreController.instance.ScoreToNextTheme();
        if (unlock != 0 && Score >= unlock)
        {
            UIController.Instance.NewThemeUnlocked();
            StoreController.instance.UnlockThemeAchievements(Score);
        }

        int scoreRounded = Score - (Score % 5);
        Debug.Log("Rounded Score: " + scoreRounded.ToString());
        Analytics.instance.LogEvent("Score", "New Score", scoreRounded.ToString(), 1);

        // Compares against the stored best before overwriting it, then saves the new best and
        // reports it.
        if (Score > MaxScore)
        {
            PlayerPrefs.SetInt("MaxScore", Score);
            SocialController.instance.PostScore(Score);
            UIController.Instance.UpdateHighscore();
            UIController.Instance.ShowNewRecord(true);
            Analytics.instance.LogEvent("Highscore", "New Highscore", scoreRounded.ToString(), 1);
        }

        usedContinue = false;

        // TimePlayed is added up by QueueController in real seconds at each loss; once it reaches
        // 120, an interstitial is shown and the sum restarts from 0.
        if (PlayerPrefs.GetFloat("TimePlayed") >= 120){
            AdsController.instance.ShowAdMobInterstitial();
            Analytics.instance.LogEvent("Ads", "AdMob", "Showed AdMob", 1);
            PlayerPrefs.SetFloat("TimePlayed", 0f);
        }

    }

    public void AddPercentageOverPrize(float perc){
        int totalDiamonds = PlayerPrefs.GetInt("TotalDiamonds");
        // Truncates: with 10 match diamonds and perc 50, 5 are added; with 3 and 50, 1 is added.
        totalDiamonds += (int)(MatchDiamonds * (perc / 100));
        PlayerPrefs.SetInt("TotalDiamonds", totalDiamonds);
    }

    public void Continue()
    {
        // Four real seconds of countdown in the Unpause state, after which Countdown calls
        // ContinueAfterVideo.
        timer = 4f;

        State = GameState.Unpause;
        UIController.Instance.HideCountdown();
		UIController.Instance.ShowCountdownUnpause(true);
        Timer.instance.StartTimerHalf();
    }

    public void BeforeStartCountDown()
    {
        State = GameState.BeforeCountDown;
    }

    public void StartCountdown()
    {
        UIController.Instance.ShowTutorial(false);

        // Only runs after BeforeStartCountDown, which QueueController calls at the start of its
        // game-over delay.
        if (State != GameState.BeforeCountDown)
            return;

        Debug.Log("Start countdown");
        State = GameState.Countdown;
        UIController.Instance.HideGamePlay();

        // State is set to Countdown first so that GameOver's guard passes when no continue can be
        // offered.
        if (usedContinue || !AdsController.instance.IsReady())
        {
            GameOver();
            return;
        }

        Timer.instance.StopTimer();
        UIController.Instance.ShowCountdown();
        // Six real seconds for the continue offer before Countdown calls GameOver.
        timer = 6f;
    }

    public void Countdown()
    {
        // Dividing by 3 undoes the timeScale of 3, so the timer counts real seconds; while paused,
        // deltaTime is 0 and it holds.
        timer -= Time.deltaTime / 3;
        int i = (int)Mathf.Floor(timer);

        UIController.Instance.UpdateTimer(i);
        
        // Floor makes i reach 0 only once timer drops below 1, so a start of 6 shows 5..1 and ends
        // after about 5 real seconds.
        if (i <= 0 && State == GameState.Countdown)
        {
            GameOver();

        }else if(i <= 0 && State == GameState.Unpause) {
            ContinueAfterVideo();
        }
    }

    public void StopCountdown()
    {
        // WatchingVideo has no Update case, so the countdown freezes while the ad plays.
        State = GameState.WatchingVideo;
    }

    public bool UsedContinue(){
        return usedContinue;
    }

    public void SetUsedContinue(bool used){
        usedContinue = used;
    }

}
