/*
 * Runs the line of characters the player sorts. Each one spawns at the first waypoint, and
 * whenever one is added, those already queued hop forward with JumpNext. RightTouch accepts and
 * LeftTouch denies the front of the queue: right for a character or left for a monster scores, and
 * anything else starts the game-over sequence through GameManager. LoadInitialCharacters fills the
 * queue on staggered coroutines, three fixed tutorial figures first, and the last spawn sets
 * GameManager.QueueLoaded to begin play. The theme saved in PlayerPrefs picks the prefabs and
 * background, and play time is added up for the ad timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class QueueController : MonoBehaviour
{

    /// <summary>
    /// The instance
    /// </summary>
    public static QueueController Instance;

    [Header("General")]
    /// <summary>
    /// Characters in queue
    /// </summary>
    public Queue<CharacterController> Characters;
    /// <summary>
    /// Delay between jump
    /// </summary>
    public float JumpInterval;
    /// <summary>
    /// Chance a monster will be in queue
    /// </summary>
    public float MonsterChance;

    [Header("Character navigation")]
    /// <summary>
    /// Place with waypoints
    /// </summary>
    public Transform WaypointContainer;
    /// <summary>
    /// Waypoints
    /// </summary>
    public Transform[] Waypoints;
    /// <summary>
    /// Waypoints characters go on allow
    /// </summary>
    public Transform[] AlowedWaypoints;
    /// <summary>
    /// Waypoints characters go on deny
    /// </summary>
    public Transform[] DeniedWaypoints;
    /// <summary>
    /// Waypoints each character can jump
    /// </summary>
    public int WaypointStepSize;

    [Header("Scenario Backgrounds")]
    public Sprite MedievalBG;
    public Sprite SpatialBG;
    public Sprite ZombieBG;
    public Sprite IceBG;
    public Sprite PartyBG;

    [Header("Character Prefabs")]
    public GameObject MedievalChar;
    public GameObject SpatialChar;
    public GameObject ZombieChar;
    public GameObject IceChar;
    public GameObject PartyChar;

    [Header("Monster Prefabs")]
    public GameObject MedievalMonster;
    public GameObject SpatialMonster;
    public GameObject ZombieMonster;
    public GameObject IceMonster;
    public GameObject PartyMonster;

    /// <summary>
    /// Assigned by UpdateTheme, which must run before any spawn; Start calls it for this reason.
    /// </summary>
    private GameObject _characterPrefab;
    private GameObject _monsterPrefab;

    private SpriteRenderer _renderer;

    /// <summary>
    /// Real seconds spent InGame since the last loss, flushed into the TimePlayed pref by
    /// WaitToGameOver.
    /// </summary>
    private float timePlayed;
    /// <summary>
    /// Seconds since the last accepted touch, compared with JumpInterval to rate-limit input.
    /// </summary>
    private float _jumpTimer;
    private bool _gameOver;

    // Use this for initialization
    void Start ()
    {
        _renderer = GetComponent<SpriteRenderer>();
        Characters = new Queue<CharacterController>();
        Instance = this;
        UpdateTheme();

        // get all childs transform and setup then as waypointd
        List<Transform> points = WaypointContainer.GetComponentsInChildren<Transform>().ToList();
        // GetComponentsInChildren includes the container's own transform, so it is removed to
        // leave only the child points; index 0 is the spawn point.
        points.Remove(WaypointContainer);
        Waypoints = points.ToArray();
	}
	
	// Update is called once per frame
	void Update () {
        switch (GameManager.Instance.State)
        {
            case GameState.InGame : 
                InGame();
                break;
        }

        // Runs in every state, so the jump delay also elapses while not InGame.
        _jumpTimer += Time.deltaTime;

    }

    void InGame(){
        // deltaTime here is scaled by GameManager's timeScale of 3, so dividing by 3 stores real
        // seconds.
        timePlayed += Time.deltaTime / 3;
    }
    
    // Setup a new character (can be monster?) and add in queue
    CharacterController SetupNewChar()
    {
        CharacterController newChar = null;

        // side is an integer 0..99 compared against a percentage: with MonsterChance 25, sides
        // 0..24 spawn a monster and 25..99 a character.
        int side = Random.Range(0, 100);

        float chance = MonsterChance;

        // When the timer slider is below 0.2, the monster chance is forced to 40 percent whatever
        // MonsterChance says.
        if (Timer.instance.slider.value < 0.2)
            chance = 40f;

        if (side >= 0 && side < chance)
        {
            var leftChar = (GameObject) Instantiate(_monsterPrefab, Waypoints[0].position, Quaternion.identity);

            leftChar.SendMessage("Initialize");
			newChar = leftChar.GetComponent<CharacterController> ();
        }
        else
        {
            var leftChar = (GameObject) Instantiate(_characterPrefab, Waypoints[0].position, Quaternion.identity);

            leftChar.SendMessage("Initialize");
            newChar = leftChar.GetComponent<CharacterController>();
        }

        // Reseeds Unity's global random generator, which affects every later Random call in the
        // game, not just spawning.
        Random.seed = (int)(Time.timeSinceLevelLoad * Random.Range(0f, 135f));


        // Only enqueues; RightTouch and LeftTouch move the remaining queue forward before calling
        // this, so the new arrival takes the freed back slot.
        Characters.Enqueue(newChar);
        return newChar;
    }

    IEnumerator SetupInitialChar(int i, bool lastOne)
    {
        // Delay function
        yield return new WaitForSeconds(i * 0.8f);

        // Each coroutine waits i * 0.8 scaled seconds, so spawns arrive one after another instead
        // of all at the first waypoint.
        CharacterController newChar = null;

        int side = Random.Range(0, 100);

        float chance = MonsterChance;

        if (Timer.instance.slider.value < 0.2)
            chance = 40f;

        if (side >= 0 && side < chance)
        {
            var leftChar = (GameObject)Instantiate(_monsterPrefab, Waypoints[0].position, Quaternion.identity);

            leftChar.SendMessage("Initialize");
            newChar = leftChar.GetComponent<CharacterController>();
        }
        else
        {
            var leftChar = (GameObject)Instantiate(_characterPrefab, Waypoints[0].position, Quaternion.identity);

            leftChar.SendMessage("Initialize");
            newChar = leftChar.GetComponent<CharacterController>();
        }

        // Existing characters jump forward before the new one joins, so the queue keeps one
        // character per slot.
        foreach (var controller in Characters)
        {
            controller.JumpNext();
        }

        Characters.Enqueue(newChar);

        // Only the spawn flagged as last switches the game to InGame through the QueueLoaded
        // setter.
        if (lastOne)
        {
            GameManager.Instance.QueueLoaded = true;
        }
    }

    // Setup tutorial characters
    IEnumerator SetUpTutorialCharacters(int num)
	{
		// Delay function
		yield return new WaitForSeconds(num * 0.8f);

		CharacterController newChar = null;

		// The tutorial order is fixed: character, monster, character, so the first moves teach
		// both directions.
		if (num == 0 || num == 2)
		{
			var leftChar = (GameObject)Instantiate(_characterPrefab, Waypoints[0].position, Quaternion.identity);

			leftChar.SendMessage("Initialize");
			newChar = leftChar.GetComponent<CharacterController>();
		}
		else
		{
			var leftChar = (GameObject)Instantiate(_monsterPrefab, Waypoints[0].position, Quaternion.identity);

			leftChar.SendMessage("Initialize");
			newChar = leftChar.GetComponent<CharacterController>();
		}

		foreach (var controller in Characters)
		{
			controller.JumpNext();
		}

		Characters.Enqueue(newChar);
	}

	// Setup initial charatcers to load
    public void LoadInitialCharacters()
    {
        _gameOver = false;

		// Create tutorial characters
		for (int i = 0; i < 3; i++)
		{
			StartCoroutine(SetUpTutorialCharacters(i));
		}

        // Spawns indices 3 up to Waypoints.Length / WaypointStepSize inclusive: with 20 waypoints
        // and step 4, that is 3, 4 and 5, and index 5 raises QueueLoaded. The quotient must be at
        // least 3 for any spawn to carry that flag.
        for (int i = 3; i < ((Waypoints.Length / WaypointStepSize) + 1); i++)
        {
            StartCoroutine(SetupInitialChar(i, i == (Waypoints.Length / WaypointStepSize)));
        }
    }

    void OnTriggerEnter2D(Collider2D collider){
        
    }

    // What happen when right key is touched ( or left if is monster)
    public void RightTouch()
    {
        // Ignores touches that come before JumpInterval has elapsed since the last one, and any
        // touch outside InGame, which includes the 1.5-second game-over delay.
        if (_jumpTimer <= JumpInterval || GameManager.Instance.State != GameState.InGame)
            return;

        // Relies on the queue being non-empty; Queue.Dequeue throws on an empty queue, and play
        // only starts after the initial spawns.
        var currentChar = Characters.Dequeue();

        if (currentChar.IsMonster)
        {
            int scoreRounded = GameManager.Instance.Score - (GameManager.Instance.Score % 5);
            Analytics.instance.LogEvent("Game Over", "Monster", scoreRounded.ToString(), 1);
            // Accepting a monster loses, but the move is still animated below before the delayed
            // game-over sequence.
            StartCoroutine(WaitToGameOver());
        }
        else
        {
            GameManager.Instance.Score++;

            // Score 1 and 2 advance the tutorial; the third point hides it for good.
            if (GameManager.Instance.Score >= 3)
                UIController.Instance.ShowTutorial(false);
            else
                UIController.Instance.UpdateTutorial();

            // Every tenth point (10, 20, 30...) awards a diamond through the UI.
            if (GameManager.Instance.Score % 10 == 0)
				UIController.Instance.WinDiamond ();
			
			Timer.instance.IncreaseTimer();
        }

        foreach (var controller in Characters)
        {
            controller.JumpNext();
        }

        // The chosen character is told its outcome only after the others have moved; a replacement
        // is then spawned so the queue length stays constant.
        currentChar.Allowed();
        SetupNewChar();
        _jumpTimer = 0;
        AudioManager.instance.PlaySoundEffect(SoundEffects.Jump);
    }

    // What happen when left key is touched ( or right if is monster)
    public void LeftTouch()
    {
        if (_jumpTimer <= JumpInterval || GameManager.Instance.State != GameState.InGame)
            return;

        var currentChar = Characters.Dequeue();

        // Mirror of RightTouch: denying a monster scores, and denying a regular character loses.
        if (currentChar.IsMonster)
        {
            GameManager.Instance.Score++;

            if (GameManager.Instance.Score >= 3)
                UIController.Instance.ShowTutorial(false);
            else
                UIController.Instance.UpdateTutorial();
            
			if (GameManager.Instance.Score % 10 == 0)
                UIController.Instance.WinDiamond();
			
			Timer.instance.IncreaseTimer();
        }
        else
        {
            int scoreRounded = GameManager.Instance.Score - (GameManager.Instance.Score % 5);
            Analytics.instance.LogEvent("Game Over", "Character", scoreRounded.ToString(), 1);
            StartCoroutine(WaitToGameOver());
        }

        foreach (var controller in Characters)
        {
            controller.JumpNext();
        }

        currentChar.Denied();
        SetupNewChar();
        _jumpTimer = 0;

        // The fall sound follows the saved background index; values outside 0..4 play nothing.
        switch (PlayerPrefs.GetInt("SelectedBackground"))
        {
            case 0:
                AudioManager.instance.PlaySoundEffect(SoundEffects.FallWater);
                break;
            case 1:
                AudioManager.instance.PlaySoundEffect(SoundEffects.FallWater);
                break;
            case 2:
                AudioManager.instance.PlaySoundEffect(SoundEffects.FallGarbage);
                break;
            case 3:
                AudioManager.instance.PlaySoundEffect(SoundEffects.FallWater);
                break;
            case 4:
                AudioManager.instance.PlaySoundEffect(SoundEffects.FallSpace);
                break;

        }

    }


    IEnumerator WaitToGameOver(){
        // Leaving InGame right away blocks further touches, and BeforeCountDown is the state
        // StartCountdown requires.
        GameManager.Instance.BeforeStartCountDown();
        yield return new WaitForSeconds(1.5f);
        // Adds this run's real play time to the saved total used by GameManager's interstitial
        // check, then restarts the counter.
        PlayerPrefs.SetFloat("TimePlayed", PlayerPrefs.GetFloat("TimePlayed") + timePlayed);
        timePlayed = 0f;
        GameManager.Instance.StartCountdown();
    }

    // Change background image based on theme selected
    public void UpdateTheme()
    {
        // Select theme (character)
        if (!PlayerPrefs.HasKey("SelectedCharacter"))
            PlayerPrefs.SetInt("SelectedCharacter", 0);

        // Missing selections default to index 0 so that the switches below always find a case on
        // first launch.
        if (!PlayerPrefs.HasKey("SelectedBackground"))
            PlayerPrefs.SetInt("SelectedBackground", 0);

        // Load character and monster prefabs
        switch (PlayerPrefs.GetInt("SelectedCharacter"))
        {
            case 0:
                _characterPrefab = MedievalChar;
                break;
            case 1:
                _characterPrefab = ZombieChar;
                break;
            case 2:
                _characterPrefab = PartyChar;
                break;
            case 3:
                _characterPrefab = IceChar;
                break;
            case 4:
                _characterPrefab = SpatialChar;
                break;
        }

        // Background index drives both the monster prefab and the backdrop sprite; an index
        // outside 0..4 keeps the previous ones.
        switch (PlayerPrefs.GetInt("SelectedBackground"))
        {
            case 0:
                _monsterPrefab = MedievalMonster;
                _renderer.sprite = MedievalBG;
                break;
            case 1:
                _monsterPrefab = ZombieMonster;
                _renderer.sprite = ZombieBG;
                break;
            case 2:
                _monsterPrefab = PartyMonster;
                _renderer.sprite = PartyBG;
                break;
            case 3:
                _monsterPrefab = IceMonster;
                _renderer.sprite = IceBG;
                break;
            case 4:
                _monsterPrefab = SpatialMonster;
                _renderer.sprite = SpatialBG;
                break;
        }
    }

    // Reset queue and remove every character/monster before start game again
    public void CleanQueue(){
        // Destroys every character still queued; characters already dequeued by a touch are not
        // handled here.
        foreach (var characterController in Characters)
        {
            Destroy(characterController.gameObject);
        }

        // A fresh queue replaces the old one instead of emptying it, since the old one was just
        // enumerated.
        Characters = new Queue<CharacterController>();
    }
    
}
