/*
 * Runs the store screen, where the player browses characters and background themes by index, buys
 * characters with diamonds and picks what the next match uses. Ownership lives in PlayerPrefs as
 * Character<index> flags and diamonds in TotalDiamonds. A theme counts as unlocked once MaxScore
 * reaches its entry in backgroundUnlockPoints. The sprite, price, name and unlock arrays are
 * indexed in parallel by the same selection indices. Each change of selection refreshes the
 * preview, the arrow buttons and the Play button; Play saves only owned and unlocked selections
 * before handing off to UIController, and GameManager calls ScoreToNextTheme and
 * UnlockThemeAchievements at game over.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreController : MonoBehaviour {
    public static StoreController instance;

    /// <summary>
    /// Indexed by selCharacter alongside characterNames, characters and characterPrices, so all
    /// must have matching lengths.
    /// </summary>
    public string[] characterIds = { "character1", "character2", "character3", "character4", "character5" };

    [HideInInspector]
    public string[] characterNames = new string[] { "Knight", "Ricky", "Blonde", "Eskimo", "Astronaut" };

    [Header("Store UI")]
    public SpriteRenderer character;
    public SpriteRenderer characterTopo;
    public SpriteRenderer background;
    public SpriteRenderer BackGroundPart;
    public Text characterPrice;
    public Text backgroundName;
    public Text backgroundUnlockText;
    public GameObject characterLeftButton;
    public GameObject characterRightButton;
    public GameObject backgroundLeftButton;
    public GameObject backgroundRightButton;
    public GameObject buyButtonObj;
    public GameObject castleTower;
    public GameObject castleChains;
    public GameObject shipGrade;
    public GameObject barRope;
    public Button playButton;
    public Button storeButton;

    [Header("Store Elements")]
    public Sprite[] characters;
    public Sprite[] backgrounds;
    public Sprite[] backgroundParts;
    public int[] characterPrices;
    public string[] backgroundNames;
    public int[] backgroundUnlockPoints;
    public string[] backgroundEnemies;

    public Material normalMaterial;
    public Material grayScaleMaterial;

    private int selCharacter = 0;
    private int selBackground = 0;
    private Button buyButton;

    private Image imgPlayBtn;
    private Image imgStoreBtn;
    private Image imgBuyBtn;

    // Use this for initialization
    void Start () {
        // Keeps the first StoreController as the shared instance; later ones do not replace it.
        if (!instance) {
            instance = this;
        }

        // Character 0 is marked owned on every start, so there is always a playable character.
        PlayerPrefs.SetInt("Character0", 1);
        // Browsing starts from the selections last committed by Play, or 0 when none were saved.
        selCharacter = PlayerPrefs.GetInt("SelectedCharacter");
        selBackground = PlayerPrefs.GetInt("SelectedBackground");
        buyButton = buyButtonObj.GetComponent<Button>();
        imgPlayBtn = playButton.gameObject.GetComponent<Image>();
        imgStoreBtn = storeButton.gameObject.GetComponent<Image>();
        imgBuyBtn = buyButtonObj.GetComponent<Image>();

        CheckCharacterButtons();
        CheckBackgroundButtons();
        UpdateCharacterInfo();
        UpdateBackgroundInfo();
        UpdatePlayButton();
    }

    public void EnterStore(){
        Analytics.instance.LogScreen("Store");

        character.enabled = true;
        storeButton.interactable = false;
        imgStoreBtn.material = grayScaleMaterial;
        CheckCharacterButtons();
        CheckBackgroundButtons();
        UpdateCharacterInfo();
        UpdateBackgroundInfo();
        UpdatePlayButton();
    }

    /// <summary>
    /// The index is not clamped here; CheckCharacterButtons hides the arrow at each end so it stays
    /// in range.
    /// </summary>
    public void ChangeCharacter(bool next){
        if (next)
            selCharacter++;
        else
            selCharacter--;

        UpdateCharacterInfo();
        CheckCharacterButtons();
        UpdatePlayButton();
    }

    public void ChangeBackground(bool next){
        if (next)
            selBackground++;
        else
            selBackground--;

        UpdateBackgroundInfo();
        CheckBackgroundButtons();
        UpdatePlayButton();
    }

    void CheckCharacterButtons(){
        // At the last index the right arrow is hidden and at index 0 the left arrow is hidden;
        // both are shown only strictly between.
        if (selCharacter >= characters.Length - 1){
            characterRightButton.SetActive(false);
        }else if (selCharacter <= 0)
        {
            characterLeftButton.SetActive(false);
        }else{
            characterRightButton.SetActive(true);
            characterLeftButton.SetActive(true);
        }
    }

    void CheckBackgroundButtons()
    {
        if (selBackground >= backgrounds.Length - 1)
        {
            backgroundRightButton.SetActive(false);
        }
        else if (selBackground <= 0)
        {
            backgroundLeftButton.SetActive(false);
        }
        else
        {
            backgroundRightButton.SetActive(true);
            backgroundLeftButton.SetActive(true);
        }
    }

    void UpdateCharacterInfo(){
        character.sprite = characters[selCharacter];
        characterTopo.sprite = characters[selCharacter];
        characterPrice.text = characterPrices[selCharacter].ToString();
        Debug.Log("CHARACTER ID: " + characterIds[selCharacter]);

        // Buying is enabled only when the price is at most the saved diamond total; a price of
        // exactly the total is allowed.
        if (characterPrices[selCharacter] > PlayerPrefs.GetInt("TotalDiamonds")){
            buyButton.interactable = false;
            imgBuyBtn.material = grayScaleMaterial;
        }else{
            buyButton.interactable = true;
            imgBuyBtn.material = normalMaterial;
        }

        // A positive Character<index> flag means owned: the preview shows in colour and the buy
        // button is hidden.
        if (PlayerPrefs.GetInt("Character" + selCharacter.ToString()) > 0){
            character.material = normalMaterial;
            characterTopo.material = normalMaterial;
            buyButtonObj.SetActive(false);
        }else{
            Debug.Log("Character Not Unlocked");
            character.material = grayScaleMaterial;
            characterTopo.material = grayScaleMaterial;
            buyButtonObj.SetActive(true);
        }
    }

    public void BuyCharacter(){
        Analytics.instance.LogEvent("Buy Character", characterNames[selCharacter], "Buy Character", 1);

        int totalDiamonds = PlayerPrefs.GetInt("TotalDiamonds");
        // Subtracts the price from the saved total, then marks ownership and refreshes, which
        // hides the buy button.
        totalDiamonds -= characterPrices[selCharacter];
        PlayerPrefs.SetInt("TotalDiamonds", totalDiamonds);
        AudioManager.instance.PlaySoundEffect(SoundEffects.BuyButton);
        PlayerPrefs.SetInt("Character" + selCharacter.ToString(), 1);
        UpdateCharacterInfo();
        UpdatePlayButton();

        SocialController.instance.UnlockCharacterAchievement(selCharacter);
    }

    void UpdateBackgroundInfo(){
        // Scenery props belong to specific themes: the castle pieces show only for index 0, the
        // ship grade for 1, the bar rope for 2, and the extra background part is hidden for 4.
        if (selBackground > 0){
            castleTower.SetActive(false);
            castleChains.SetActive(false);
        }else{
            castleTower.SetActive(true);
            castleChains.SetActive(true);
        }

        if (selBackground == 1)
            shipGrade.SetActive(true);
        else
            shipGrade.SetActive(false);
        
        if (selBackground == 2)
            barRope.SetActive(true);
        else
            barRope.SetActive(false);

        if (selBackground == 4)
            BackGroundPart.gameObject.SetActive(false);
        else
            BackGroundPart.gameObject.SetActive(true);


        background.sprite = backgrounds[selBackground];
        BackGroundPart.sprite = backgroundParts[selBackground];
        backgroundName.text = backgroundNames[selBackground];

        // Unlock uses the saved best score, so a theme stays greyed out until a match reaches its
        // points.
        if (PlayerPrefs.GetInt("MaxScore") >= backgroundUnlockPoints[selBackground]){
            backgroundUnlockText.text = "ENEMY: " + backgroundEnemies[selBackground];
            background.material = normalMaterial;
            BackGroundPart.material = normalMaterial;
        }
        else{
            backgroundUnlockText.text = backgroundUnlockPoints[selBackground].ToString() + " POINTS TO UNLOCK";
            background.material = grayScaleMaterial;
            BackGroundPart.material = grayScaleMaterial;
        }
    }

    public int ScoreToNextTheme(){
        int atual = 0;
        // Walks forward while MaxScore reaches each threshold and returns the first one not
        // reached. Example: points 0, 50, 100, 200 and MaxScore 120 step to index 3 and return
        // 200. With MaxScore 250 the walk reaches the last index and returns 0.
        while (PlayerPrefs.GetInt("MaxScore") >= backgroundUnlockPoints[atual])
        {
            if (atual < backgroundUnlockPoints.Length - 1)
                atual++;
            else
                return 0;
        }
        return backgroundUnlockPoints[atual];
    }

    /// <summary>
    /// Starts at index 1 because theme 0 needs no unlock, and reports every theme the score reaches,
    /// the last one included.
    /// </summary>
    public void UnlockThemeAchievements(int score)
    {
        // Example: points 0, 50, 100, 200 and score 120 report indices 1 and 2, then stop when 120
        // < 200.
        int atual = 1;
        while (score >= backgroundUnlockPoints[atual])
        {
            SocialController.instance.UnlockBackgroundAchievement(atual);
            Analytics.instance.LogEvent("Unlock Theme", backgroundNames[atual], "Player unlocked theme", 1);

            if (atual < backgroundUnlockPoints.Length - 1)
                atual++;
            else
                return;
        }
    }

    void UpdatePlayButton(){
        // Play is allowed only when the shown character is owned and the shown theme is unlocked.
        if (PlayerPrefs.GetInt("Character" + selCharacter.ToString()) > 0 && PlayerPrefs.GetInt("MaxScore") >= backgroundUnlockPoints[selBackground]){
            playButton.interactable = true;
            imgPlayBtn.material = normalMaterial;
        }else{
            playButton.interactable = false;
            imgPlayBtn.material = grayScaleMaterial;
        }
    }

    public void Play(){
        // Cancels any Invoke calls still pending on this component before leaving the store.
        CancelInvoke();

        Analytics.instance.LogScreen("Gameplay");

        // Each selection is committed on its own, so an unowned character or a locked theme leaves
        // the previously saved choice in place.
        if (PlayerPrefs.GetInt("Character" + selCharacter.ToString()) > 0){
            PlayerPrefs.SetInt("SelectedCharacter", selCharacter);
        }

        if(PlayerPrefs.GetInt("MaxScore") >= backgroundUnlockPoints[selBackground]){
            PlayerPrefs.SetInt("SelectedBackground", selBackground);
        }

        character.enabled = false;
        storeButton.interactable = true;
        imgStoreBtn.material = normalMaterial;

        UIController.Instance.StartGame();
    }

}
