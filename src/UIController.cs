/*
 * Turns touches into game taps and switches UI panels for the menu, store, play, pause, countdown,
 * game-over and credits screens. Each frame it copies the score and the saved diamond total into
 * text. It also turns a new first touch that is not over a UI element into a left or right tap.
 * The show and hide methods toggle panels, the Opacity overlay and the opacity parts chosen by the
 * saved SelectedBackground (0 or 1), and raise tower and score renderers to sorting order 4.
 * stopCountdown links Continue, UpdateTimer and ShowCountdownUnpause to silence countdown ticks.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start without a null check, so the last UIController to start is the one
    /// referenced.
    /// </summary>
    public static UIController Instance;

    [Header("Panels")]
    public GameObject MainMenu;
    public GameObject PauseMenu;
    public GameObject Gameplay;
    public GameObject GameOverMenu;
    public GameObject CountdownMenu;
    public GameObject CountdownUnpause;
    public GameObject Opacity;
    /// <summary>
    /// Shown only for background 1; the two Castelo parts below are shown only for background 0.
    /// </summary>
    public GameObject ParteBarcoOpacidade;
    public GameObject ParteCasteloOpacidade;
    public GameObject ParteCasteloOpacidadeCorrente;
    public GameObject StoreMenu;
    public GameObject HighscoreMenu;
    public GameObject ScoreMenu;
    public GameObject MoneyMenu;
    public GameObject MoneyBonusMenu;
    public GameObject ThemeUnlocked;
    public GameObject NewRecord;
    

    [Header("Score")]
    public Text CoinsGameOver;
    public Text CoinsStore;
    public Text CountdownTimer;
    public Text CountdownTimerUnpause;
    public GameObject towerCharacter;
    public Text CoinsBonus;
    public TextMesh ScoreMesh;
    public TextMesh MaxScoreMesh;
 
    [Header("Timer")]
    public Slider TimerSlider;
    
    [Header("Buttons")]
    public Button bonusDiamondsButton;
    public Button countdownButton;
    public Image imgBonus;
    public Image musicButton;
    public Sprite musicOn;
    public Sprite musicOff;
    public Material normalMaterial;
    public Material grayScaleMaterial;

    [Header("Others")]
    public Animation winDiamond;

    /// <summary>
    /// Set by Continue and cleared by ShowCountdownUnpause; while it is true, UpdateTimer still
    /// updates the text but plays no tick.
    /// </summary>
    bool stopCountdown;

    [Header("Tutorial")]
    public GameObject TutorialRight;
    public GameObject TutorialLeft;

    public Image imgTutorialRight;
    public Image imgTutorialLeft;

    /// <summary>
    /// Indexed by the saved SelectedCharacter and SelectedBackground in UpdateTutorialHeads, so
    /// each array needs an entry for every index those prefs can hold.
    /// </summary>
    public Sprite[] headCharacters;
    public Sprite[] headEnemies;

    [Header("Credits")]
    public GameObject Credits;
    public GameObject creditsButton;
    public GameObject creditsBackButton;

    // Use this for initialization
    void Start()
    {
        Instance = this;

        UpdateHighscore();
        UpdateMusicButton();

        Analytics.instance.LogScreen("Main Menu");
    }

    // Update is called once per frame
    void Update()
    {
        ScoreMesh.text = GameManager.Instance.Score.ToString();
        // PlayerPrefs.GetInt returns 0 when TotalDiamonds was never saved.
        CoinsStore.text = PlayerPrefs.GetInt("TotalDiamonds").ToString();

        // Only touch index 0 is read, and only in its Began phase, so a held finger gives one tap.
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            int fingerID = touch.fingerId;

            // Passing fingerId applies the UI check to this touch, so tapping a button does not
            // also count as a game tap.
            if (touch.phase == TouchPhase.Began && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(fingerID))
            {
                // Screen.width / 2 is integer division: on a 1080-wide screen, x below 540 goes
                // left and 540 or more goes right.
                if (touch.position.x < Screen.width / 2)
                {
                    LeftButton();
                }
                else
                {
                    RightButton();
                }
            }
        }
    }

    public void HideStoreScreen()
    {
        StoreMenu.gameObject.SetActive(false);
        HighscoreMenu.gameObject.SetActive(false);
    }

    public void ShowStoreScreen()
    {
        StoreMenu.gameObject.SetActive(true);
        HighscoreMenu.gameObject.SetActive(true);
        MainMenu.gameObject.SetActive(false);
    }

    public void HidePauseScreen()
    {
        PauseMenu.gameObject.SetActive(false);
        Opacity.SetActive(false);
        ParteCasteloOpacidade.SetActiveRecursively(false);
        ParteCasteloOpacidadeCorrente.SetActiveRecursively(false);
        ParteBarcoOpacidade.SetActiveRecursively(false);

        // ShowPauseScreen hides both hints, so for scores 0 to 2 they are restored here.
        if(GameManager.Instance.Score < 3)
            UpdateTutorial();
    }

    public void ShowPauseScreen()
    {
        PauseMenu.gameObject.SetActive(true);
        Opacity.SetActive(true);

        TutorialLeft.SetActive(false);
        TutorialRight.SetActive(false);

        // Any saved background other than 0 or 1 leaves the opacity parts as they were.
        if (PlayerPrefs.GetInt("SelectedBackground") == 0)
        {
            ParteCasteloOpacidade.SetActiveRecursively(true);
            ParteCasteloOpacidadeCorrente.SetActiveRecursively(true);
            ParteBarcoOpacidade.SetActiveRecursively(false);
        }
        else if (PlayerPrefs.GetInt("SelectedBackground") == 1)
        {
            ParteCasteloOpacidade.SetActiveRecursively(false);
            ParteCasteloOpacidadeCorrente.SetActiveRecursively(false);
            ParteBarcoOpacidade.SetActiveRecursively(true);
        }
    }

    public void ShowGameOver()
    {
        CountdownMenu.SetActive(false);
        GameOverMenu.SetActive(true);
        Opacity.SetActive(true);

        if (PlayerPrefs.GetInt("SelectedBackground") == 0)
        {
            ParteCasteloOpacidade.SetActiveRecursively(true);
            ParteCasteloOpacidadeCorrente.SetActiveRecursively(true);
            ParteBarcoOpacidade.SetActiveRecursively(false);
        }
        else if (PlayerPrefs.GetInt("SelectedBackground") == 1)
        {
            ParteCasteloOpacidade.SetActiveRecursively(false);
            ParteCasteloOpacidadeCorrente.SetActiveRecursively(false);
            ParteBarcoOpacidade.SetActiveRecursively(true);

        }

        MoneyMenu.SetActive(true);
        MoneyBonusMenu.SetActive(false);

        // Each renderer is changed only if its component exists; StartGame and OpenStoreGameOver
        // later return the tower to order 0.
        SpriteRenderer towerSprite = towerCharacter.GetComponent<SpriteRenderer>();
        if(towerSprite != null)
        {
            towerSprite.sortingOrder = 4;
        }

        SpriteRenderer scoreSprite = ScoreMenu.GetComponent<SpriteRenderer>();
        if(scoreSprite != null)
        {
            scoreSprite.sortingOrder = 4;
        }

        // GetChild(0) requires ScoreMenu to have at least one child; only a missing MeshRenderer
        // is checked.
        MeshRenderer scoreTextMesh = ScoreMenu.transform.GetChild(0).GetComponent<MeshRenderer>();
        if(scoreTextMesh != null)
        {
            scoreTextMesh.sortingOrder = 4;
        }


        // The bonus button is live only with an ad ready and a score of at least 10; a score of 9
        // grays it out even with an ad ready.
        if (!AdsController.instance.IsReady() || GameManager.Instance.Score < 10)
        {
            bonusDiamondsButton.interactable = false;
            imgBonus.material = grayScaleMaterial;
        }
        else
        {
            bonusDiamondsButton.interactable = true;
            imgBonus.material = normalMaterial;
        }
    }

    public void ShowCountdown()
    {
        SpriteRenderer towerSprite = towerCharacter.GetComponent<SpriteRenderer>();
        if(towerSprite != null)
        {
            towerSprite.sortingOrder = 4;
        }

        SpriteRenderer scoreSprite = ScoreMenu.GetComponent<SpriteRenderer>();
        if(scoreSprite != null)
        {
            scoreSprite.sortingOrder = 4;
        }

        MeshRenderer scoreTextMesh = ScoreMenu.transform.GetChild(0).GetComponent<MeshRenderer>();
        if(scoreTextMesh != null)
        {
            scoreTextMesh.sortingOrder = 4;
        }

        // Unlike ShowGameOver, this hides the gameplay UI; HideCountdown turns it and ScoreMenu
        // back on.
        Gameplay.SetActive(false);
        CountdownMenu.SetActive(true);
        Opacity.SetActive(true);

        if (PlayerPrefs.GetInt("SelectedBackground") == 0)
        {
            ParteCasteloOpacidade.SetActiveRecursively(true);
            ParteCasteloOpacidadeCorrente.SetActiveRecursively(true);
            ParteBarcoOpacidade.SetActiveRecursively(false);
        }
        else if (PlayerPrefs.GetInt("SelectedBackground") == 1)
        {
            ParteCasteloOpacidade.SetActiveRecursively(false);
            ParteCasteloOpacidadeCorrente.SetActiveRecursively(false);
            ParteBarcoOpacidade.SetActiveRecursively(true);
        }

    }

    public void HideCountdown()
    {
        CountdownMenu.SetActive(false);
        Opacity.SetActive(false);
        ParteCasteloOpacidade.SetActiveRecursively(false);
        ParteCasteloOpacidadeCorrente.SetActiveRecursively(false);
        ParteBarcoOpacidade.SetActiveRecursively(false);

        Gameplay.SetActive(true);
        ScoreMenu.SetActive(true);
    }

    public void StartGame()
    {
        Analytics.instance.LogScreen("Gameplay");
        // Both names arrays are indexed directly by the saved prefs, so an out-of-range index
        // throws before GameManager.StartGame runs.
        Analytics.instance.LogEvent("Selected Character", StoreController.instance.characterNames[PlayerPrefs.GetInt("SelectedCharacter")], "Selected Character");
        Analytics.instance.LogEvent("Selected Background", StoreController.instance.backgroundNames[PlayerPrefs.GetInt("SelectedBackground")], "Selected Background");


        SpriteRenderer towerSprite = towerCharacter.GetComponent<SpriteRenderer>();
        if(towerSprite != null)
        {
            towerSprite.sortingOrder = 0;
        }

        GameManager.Instance.StartGame();
        // Re-enabled each run because ShowGameOver may have grayed the bonus button and
        // DeactivateBonusDiamondsButton may have hidden it.
        bonusDiamondsButton.gameObject.SetActive(true);
        bonusDiamondsButton.interactable = true;
        countdownButton.interactable = true;
        Opacity.SetActive(false);
        ParteBarcoOpacidade.SetActive(false);
        ParteCasteloOpacidade.SetActive(false);
        ParteCasteloOpacidadeCorrente.SetActiveRecursively(false);

        ThemeUnlocked.SetActive(false);
        HighscoreMenu.SetActive(false);

        // UpdateTutorial reads the Score as it stands after GameManager.StartGame has run.
        UpdateTutorial();
        UpdateTutorialHeads();

        ShowNewRecord(false);
    }

    public void Pause()
    {
        GameManager.Instance.Pause();
    }

    public void Resume()
    {
        GameManager.Instance.Resume();
    }

    public void Continue()
    {
        // Logged rounded down to a multiple of 5, the same rounding used by Skip and by Timer's
        // game-over event.
        int scoreLogged = GameManager.Instance.Score - (GameManager.Instance.Score % 5);
        Analytics.instance.LogEvent("Ads", "Continue", scoreLogged.ToString());
        AdsController.instance.ShowUnityAds(true);
        // Silences countdown ticks in UpdateTimer until ShowCountdownUnpause clears the flag.
        stopCountdown = true;
    }

    public void Skip()
    {
        int scoreLogged = GameManager.Instance.Score - (GameManager.Instance.Score % 5);
        Analytics.instance.LogEvent("Ads", "Skip", scoreLogged.ToString());
    }

    public void MoreDiamonds()
    {
        AdsController.instance.ShowUnityAds(false);
    }

    public void RightButton()
    {
        // Drops the tap in every state but InGame, including Paused, Countdown and Unpause.
        if (GameManager.Instance.State != GameState.InGame)
            return;

        QueueController.Instance.RightTouch();
    }

    public void LeftButton()
    {
        if (GameManager.Instance.State != GameState.InGame)
            return;

        QueueController.Instance.LeftTouch();
    }

    public void OpenStoreGameOver()
    {
        // The queue is cleared before the store opens; then the overlay parts are hidden and the
        // tower goes back to order 0.
        QueueController.Instance.CleanQueue();
        StoreController.instance.EnterStore();


        Opacity.SetActive(false);
        ParteBarcoOpacidade.SetActive(false);
        ParteCasteloOpacidade.SetActive(false);
        ParteCasteloOpacidadeCorrente.SetActiveRecursively(false);

        SpriteRenderer towerSprite = towerCharacter.GetComponent<SpriteRenderer>();
        if (towerSprite != null)
        {
            towerSprite.sortingOrder = 0;
        }
    }

    public void UpdateTimer(int time)
    {
        // A tick plays only when the shown number changes and no continue is pending: a call with
        // 3 while the text reads 3 is silent, and the next call with 2 ticks once.
        if (time.ToString() != CountdownTimer.text && !stopCountdown)
            AudioManager.instance.PlaySoundEffect(SoundEffects.Countdown);

        CountdownTimer.text = time.ToString();
        // Both countdown texts get the value, whichever panel is visible.
        CountdownTimerUnpause.text = time.ToString();
    }

    public void DeactivateBonusDiamondsButton()
    {
        MoneyMenu.SetActive(false);
        MoneyBonusMenu.SetActive(true);
        // The button stays hidden until StartGame shows it again.
        bonusDiamondsButton.gameObject.SetActive(false);
    }

    public void UpdateHighscore()
    {
        // Shows 0 when MaxScore was never saved.
        MaxScoreMesh.text = "TOP\n" + PlayerPrefs.GetInt("MaxScore").ToString();
    }

    public void UpdateMatchDiamonds(int diamonds)
    {
        // Both panels get the count, so the value is current after DeactivateBonusDiamondsButton
        // swaps them.
        CoinsGameOver.text = diamonds.ToString();
        CoinsBonus.text = diamonds.ToString();
    }

    public void NewThemeUnlocked()
    {
        ThemeUnlocked.SetActive(true);
    }

    public void HideGamePlay()
    {
        Gameplay.SetActive(false);
    }

    public void ShowGamePlay()
    {
        Gameplay.SetActive(true);
    }

    public void ShowCountdownUnpause(bool show)
    {
        CountdownUnpause.SetActive(show);
        // Cleared whether the panel is shown or hidden.
        stopCountdown = false;
    }

    public void WinDiamond()
    {
        winDiamond.Play();
        AudioManager.instance.PlaySoundEffect(SoundEffects.BonusDiamonds);
    }

    public void UpdateMusicButton()
    {
        // Follows the global AudioListener volume, so any value above 0, e.g. 0.1, shows musicOn.
        if(AudioListener.volume > 0)
        {
            musicButton.sprite = musicOn;
        }
        else
        {
            musicButton.sprite = musicOff;

        }

    }

    public void ShowTutorial(bool show)
    {
        if (show)
            UpdateTutorial();
        else
        {
            TutorialLeft.SetActive(false);
            TutorialRight.SetActive(false);
        }
    }

    public void UpdateTutorial()
    {
        // Score 0 and 2 show the right hint, 1 shows the left, and any other score shows none.
        switch(GameManager.Instance.Score)
        {
            case 0:
                TutorialLeft.SetActive(false);
                TutorialRight.SetActive(true);
                break;
            case 1:
                TutorialLeft.SetActive(true);
                TutorialRight.SetActive(false);
                break;
            case 2:
                TutorialLeft.SetActive(false);
                TutorialRight.SetActive(true);
                break;
            default:
                TutorialLeft.SetActive(false);
                TutorialRight.SetActive(false);
                break;
                
        }
    }

    public void UpdateTutorialHeads()
    {
        int backIndex = PlayerPrefs.GetInt("SelectedBackground");
        int charIndex = PlayerPrefs.GetInt("SelectedCharacter");

        // The left hint takes an enemy head by background; the right takes a character head by
        // character.
        imgTutorialLeft.sprite = headEnemies[backIndex];
        imgTutorialRight.sprite = headCharacters[charIndex];
    }

    public void ShowNewRecord(bool show)
    {
        NewRecord.SetActive(show);
    }

    public void ShowCredits(bool show)
    {
        Credits.SetActive(show);
        CameraManager.instance.ShowCredits(show);

        if(show)
        {
            // Cancels a ShowMainMenu still pending from a recent close, so the menu cannot appear
            // over the credits.
            this.CancelInvoke("ShowMainMenu");
            Analytics.instance.LogScreen("Credits");

            creditsButton.SetActive(false);
            creditsBackButton.SetActive(true);
            MainMenu.SetActive(false);

        }
        else
        {
            Analytics.instance.LogScreen("Main Menu");

            creditsButton.SetActive(true);
            creditsBackButton.SetActive(false);
            // Invoke finds the method by name, so renaming ShowMainMenu stops the menu from
            // returning one second after closing.
            this.Invoke("ShowMainMenu", 1.0f);
            
        }

    }

    public void ShowMainMenu()
    {
        MainMenu.SetActive(true);
    }


}
