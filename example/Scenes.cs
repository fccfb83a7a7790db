using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The two scenes, built in code with the objects, parts and inspector values that the scripts read.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One frame is a sixtieth of a second; Commands turns "wait 2" into 2 × 60 = 120 such frames.
    /// </summary>
    public const float FrameSeconds = 1f / 60f;

    /// <summary>
    /// The three arrays line up by index as one theme each: 0 is Medieval with Ogre and Knight, and
    /// 4 is Space with Alien and Astronaut. Backgrounds, prefabs, heads and store entries below are
    /// paired by that index.
    /// </summary>
    static readonly string[] themes = { "Medieval", "Zombie", "Party", "Ice", "Space" };
    static readonly string[] enemies = { "Ogre", "Zombie", "Nerd", "Yeti", "Alien" };
    static readonly string[] characterNames = { "Knight", "Ricky", "Blonde", "Eskimo", "Astronaut" };

    public static void Register()
    {
        // Loader is a single object carrying the game's LoadScene script, whose Start the engine
        // runs in the next frame.
        Engine.RegisterScene("Loader", () => Make("Loader").AddComponent<LoadScene>());
        Engine.RegisterScene("Game", BuildGame);
    }

    /// <summary>
    /// Loads "Loader" as the player does at launch and runs frames until it has activated "Game" and the
    /// services have answered.
    /// </summary>
    public static void Launch()
    {
        Engine.LoadScene("Loader");
        // Engine switches scenes at the end of a frame once a pending load allows activation, so
        // this loop ends only after a load of Game has been started and activated.
        while (Engine.scene != "Game")
            Engine.Frame(FrameSeconds);
        // Answers queued with Engine.Later run at the start of the next frame and may queue
        // further answers, and Start first runs in the frame after an object is built, so these
        // extra frames let that settle before the first command.
        for (int i = 0; i < 10; i++)
            Engine.Frame(FrameSeconds);
    }

    /// <summary>
    /// The parent is set before the active flag; objects made with active false stay off until the
    /// game's scripts activate them.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Every part gets an object of its own with the given name, so each text, image or button can
    /// be found or hidden alone.
    /// </summary>
    static T Part<T>(string name, Transform parent, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// A button also gets an Image, which fields such as UIController.musicButton and imgBonus take
    /// in place of the Button.
    /// </summary>
    static Button ButtonOn(string name, Transform parent)
    {
        Button button = Part<Button>(name, parent);
        button.gameObject.AddComponent<Image>();
        return button;
    }

    static Sprite Art(string name) { return new Sprite { name = name }; }

    static GameObject Prop(string name, bool active = true)
    {
        SpriteRenderer prop = Part<SpriteRenderer>(name, null, active);
        prop.sprite = Art(name);
        return prop.gameObject;
    }

    static Sprite[] Art(string[] names, string suffix) { return names.Select(n => Art(n + suffix)).ToArray(); }

    /// <summary>
    /// After Engine.Asset the built character is no longer in the scene's object list, so the
    /// engine never runs its scripts and Show never lists it; only copies made from it take part.
    /// </summary>
    static GameObject Prefab(string name, bool monster)
    {
        GameObject go = Prop(name);
        go.AddComponent<Animator>();
        CharacterController character = go.AddComponent<CharacterController>();
        character.IsMonster = monster;
        character.MoveSmooth = 10f;
        character.StopingDistance = 0.1f;
        return Engine.Asset(go);
    }

    /// <summary>
    /// Takes x, y pairs, so n numbers give n / 2 points and an odd last number is dropped; each
    /// point is named after its container with its index, such as Waypoints0.
    /// </summary>
    static Transform[] Points(Transform container, params float[] xy)
    {
        Transform[] points = new Transform[xy.Length / 2];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = Make(container.name + i, container).transform;
            points[i].position = new Vector3(xy[2 * i], xy[2 * i + 1], 0);
        }
        return points;
    }

    static void BuildGame()
    {
        // Describe in Commands reports "grey" by the material name "Grayscale", so that name has
        // to stay.
        Material normal = new Material { name = "Normal" };
        Material grey = new Material { name = "Grayscale" };
        Sprite[] characters = Art(characterNames, "");
        Sprite[] backgrounds = Art(themes, "BG");

        // World
        GameObject rig = Make("CameraRig");
        CameraManager cameraManager = rig.AddComponent<CameraManager>();
        Animator cameraAnimator = rig.AddComponent<Animator>();
        cameraAnimator.SetBool("menu", true);
        GameObject mainCamera = Make("Main Camera", rig.transform);
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>().orthographicSize = 5f;
        cameraManager.bottom = Make("Bottom");
        cameraManager.bottom.transform.position = new Vector3(0, -15, 0);

        SpriteRenderer background = Part<SpriteRenderer>("Background", null);
        SpriteRenderer backgroundPart = Part<SpriteRenderer>("BackgroundPart", null);
        GameObject tower = Prop("Tower");
        // The top character is a child of the tower and starts inactive; the camera manager, the
        // game manager and the store all hold it.
        SpriteRenderer characterTopo = Part<SpriteRenderer>("CharacterTopo", tower.transform, false);
        cameraManager.character = characterTopo.gameObject;
        SpriteRenderer storeCharacter = Part<SpriteRenderer>("StoreCharacter", null);
        // Disabled at the start, so Show lists no sprite for it.
        storeCharacter.enabled = false;

        GameManager gameManager = Make("GameManager").AddComponent<GameManager>();
        gameManager.DiamondRate = 10;
        gameManager.cameraAnimator = cameraAnimator;
        gameManager.CharacterTopo = characterTopo.gameObject;

        // UI
        Transform canvas = Make("Canvas").transform;
        UIController ui = Make("UIController").AddComponent<UIController>();
        ui.normalMaterial = normal;
        ui.grayScaleMaterial = grey;

        ui.MainMenu = Make("MainMenu", canvas);
        Button storeButton = ButtonOn("StoreButton", ui.MainMenu.transform);
        ui.musicButton = ButtonOn("MusicButton", ui.MainMenu.transform).GetComponent<Image>();
        ui.musicOn = Art("MusicOn");
        ui.musicOff = Art("MusicOff");
        // No field holds the leaderboard button; Commands reaches it by name under MainMenu.
        ButtonOn("LeaderboardButton", ui.MainMenu.transform);
        ui.creditsButton = ButtonOn("CreditsButton", ui.MainMenu.transform).gameObject;
        ui.Credits = Make("Credits", canvas, false);
        Part<Text>("CreditsText", ui.Credits.transform).text = "Made with Unity";
        ui.creditsBackButton = ButtonOn("CreditsBackButton", ui.Credits.transform).gameObject;

        ui.HighscoreMenu = Make("HighscoreMenu", canvas);
        ui.MaxScoreMesh = Part<TextMesh>("Top", ui.HighscoreMenu.transform);
        ui.ScoreMenu = Make("ScoreMenu", canvas);
        ui.ScoreMenu.AddComponent<SpriteRenderer>().sprite = Art("ScoreBoard");
        ui.ScoreMesh = Part<TextMesh>("Score", ui.ScoreMenu.transform);
        ui.ScoreMesh.gameObject.AddComponent<MeshRenderer>();
        ui.towerCharacter = tower;

        // Gameplay, pause, countdown, game-over and store panels are built inactive; MainMenu,
        // HighscoreMenu and ScoreMenu are the only canvas panels built active.
        ui.Gameplay = Make("Gameplay", canvas, false);
        ButtonOn("PauseButton", ui.Gameplay.transform);
        ui.TimerSlider = Part<Slider>("TimerSlider", ui.Gameplay.transform);
        // The slider's Normal and Fill rects are handed to the Timer below; Normal is 400 by 40.
        RectTransform normalRect = Part<RectTransform>("Normal", ui.TimerSlider.transform);
        normalRect.sizeDelta = new Vector2(400, 40);
        RectTransform fillRect = Part<RectTransform>("Fill", ui.TimerSlider.transform);
        ui.imgTutorialRight = Part<Image>("TutorialRight", ui.Gameplay.transform, false);
        ui.TutorialRight = ui.imgTutorialRight.gameObject;
        ui.imgTutorialLeft = Part<Image>("TutorialLeft", ui.Gameplay.transform, false);
        ui.TutorialLeft = ui.imgTutorialLeft.gameObject;
        ui.headCharacters = Art(characterNames, "Head");
        ui.headEnemies = Art(enemies, "Head");
        ui.winDiamond = Part<Animation>("WinDiamond", ui.Gameplay.transform);

        ui.PauseMenu = Make("PauseMenu", canvas, false);
        ButtonOn("ResumeButton", ui.PauseMenu.transform);

        ui.CountdownMenu = Make("CountdownMenu", canvas, false);
        ui.CountdownTimer = Part<Text>("CountdownTimer", ui.CountdownMenu.transform);
        // Built under the name ContinueButton; Commands reaches it through ui.countdownButton, not
        // by name.
        ui.countdownButton = ButtonOn("ContinueButton", ui.CountdownMenu.transform);
        ButtonOn("SkipButton", ui.CountdownMenu.transform);
        ui.CountdownUnpause = Make("CountdownUnpause", canvas, false);
        ui.CountdownTimerUnpause = Part<Text>("CountdownTimerUnpause", ui.CountdownUnpause.transform);

        ui.GameOverMenu = Make("GameOverMenu", canvas, false);
        ui.MoneyMenu = Make("MoneyMenu", ui.GameOverMenu.transform);
        ui.CoinsGameOver = Part<Text>("CoinsGameOver", ui.MoneyMenu.transform);
        ui.MoneyBonusMenu = Make("MoneyBonusMenu", ui.GameOverMenu.transform, false);
        ui.CoinsBonus = Part<Text>("CoinsBonus", ui.MoneyBonusMenu.transform);
        ui.bonusDiamondsButton = ButtonOn("BonusButton", ui.GameOverMenu.transform);
        ui.imgBonus = ui.bonusDiamondsButton.GetComponent<Image>();
        // A second StoreButton, under GameOverMenu; with two objects of one name, Commands finds
        // this one by searching only that panel.
        ButtonOn("StoreButton", ui.GameOverMenu.transform);
        ui.ThemeUnlocked = Part<Text>("ThemeUnlocked", ui.GameOverMenu.transform, false).gameObject;
        ui.ThemeUnlocked.GetComponent<Text>().text = "NEW THEME UNLOCKED";
        ui.NewRecord = Part<Text>("NewRecord", ui.GameOverMenu.transform, false).gameObject;
        ui.NewRecord.GetComponent<Text>().text = "NEW RECORD";

        ui.StoreMenu = Make("StoreMenu", canvas, false);
        ui.CoinsStore = Part<Text>("CoinsStore", ui.StoreMenu.transform);

        ui.Opacity = Part<Image>("Opacity", canvas, false).gameObject;
        ui.ParteCasteloOpacidade = Prop("ParteCasteloOpacidade", false);
        ui.ParteCasteloOpacidadeCorrente = Prop("ParteCasteloOpacidadeCorrente", false);
        ui.ParteBarcoOpacidade = Prop("ParteBarcoOpacidade", false);

        Timer timer = Make("Timer").AddComponent<Timer>();
        timer.slider = ui.TimerSlider;
        timer.maxTime = 10f;
        timer.filter = 1f;
        timer.interval = 10f;
        timer.IncreaseRate = 1f;
        timer.decreaseRate = 0.01f;
        timer.minFilter = 0.5f;
        timer.normalRect = normalRect;
        timer.fillRect = fillRect;

        // The line: twelve waypoints to the door, two in, two off the bridge.
        QueueController queue = background.gameObject.AddComponent<QueueController>();
        queue.JumpInterval = 0.04f;
        queue.MonsterChance = 30f;
        queue.WaypointStepSize = 3;
        queue.WaypointContainer = Make("Waypoints").transform;
        // Twelve points from x = -8 to -2.5 in steps of 0.5, all at y = -2; the three containers'
        // names end in "Waypoints", which is how Show leaves them out.
        Points(queue.WaypointContainer, -8, -2, -7.5f, -2, -7, -2, -6.5f, -2, -6, -2, -5.5f, -2, -5, -2, -4.5f, -2, -4, -2, -3.5f, -2, -3, -2, -2.5f, -2);
        // The allowed path runs through (-1, -2) and (0, -1.5), the denied one through (-2, -3)
        // and (-2, -8).
        queue.AlowedWaypoints = Points(Make("AllowedWaypoints").transform, -1, -2, 0, -1.5f);
        queue.DeniedWaypoints = Points(Make("DeniedWaypoints").transform, -2, -3, -2, -8);
        queue.MedievalBG = backgrounds[0];
        queue.ZombieBG = backgrounds[1];
        queue.PartyBG = backgrounds[2];
        queue.IceBG = backgrounds[3];
        queue.SpatialBG = backgrounds[4];
        // Each theme's character is a prefab with IsMonster false, and its enemy one with
        // IsMonster true.
        queue.MedievalChar = Prefab(characterNames[0], false);
        queue.ZombieChar = Prefab(characterNames[1], false);
        queue.PartyChar = Prefab(characterNames[2], false);
        queue.IceChar = Prefab(characterNames[3], false);
        queue.SpatialChar = Prefab(characterNames[4], false);
        queue.MedievalMonster = Prefab(enemies[0], true);
        queue.ZombieMonster = Prefab(enemies[1], true);
        queue.PartyMonster = Prefab(enemies[2], true);
        queue.IceMonster = Prefab(enemies[3], true);
        queue.SpatialMonster = Prefab(enemies[4], true);

        // Store
        StoreController store = Make("StoreController").AddComponent<StoreController>();
        Transform storeMenu = ui.StoreMenu.transform;
        store.character = storeCharacter;
        store.characterTopo = characterTopo;
        store.background = background;
        store.BackGroundPart = backgroundPart;
        store.characterPrice = Part<Text>("CharacterPrice", storeMenu);
        store.backgroundName = Part<Text>("BackgroundName", storeMenu);
        store.backgroundUnlockText = Part<Text>("BackgroundUnlockText", storeMenu);
        store.characterLeftButton = ButtonOn("CharacterLeft", storeMenu).gameObject;
        store.characterRightButton = ButtonOn("CharacterRight", storeMenu).gameObject;
        store.backgroundLeftButton = ButtonOn("BackgroundLeft", storeMenu).gameObject;
        store.backgroundRightButton = ButtonOn("BackgroundRight", storeMenu).gameObject;
        store.buyButtonObj = ButtonOn("BuyButton", storeMenu).gameObject;
        store.playButton = ButtonOn("PlayButton", storeMenu);
        store.storeButton = storeButton;
        store.castleTower = Prop("CastleTower");
        store.castleChains = Prop("CastleChains");
        store.shipGrade = Prop("ShipGrade", false);
        store.barRope = Prop("BarRope", false);
        store.characters = characters;
        store.backgrounds = backgrounds;
        store.backgroundParts = Art(themes, "Part");
        // Prices by character index: Knight 0, Ricky 20, Blonde 40, Eskimo 60, Astronaut 100.
        store.characterPrices = new[] { 0, 20, 40, 60, 100 };
        store.backgroundNames = themes;
        // Unlock points by theme index, from Medieval 0 up to Space 200; backgroundNames and
        // backgroundEnemies follow the same order.
        store.backgroundUnlockPoints = new[] { 0, 50, 100, 150, 200 };
        store.backgroundEnemies = enemies;
        store.normalMaterial = normal;
        store.grayScaleMaterial = grey;

        // Sound, services, input
        GameObject audio = Make("Music");
        // The Music object has its own source, so Describe skips it, as it skips every object with
        // an AudioSource.
        audio.AddComponent<AudioSource>();
        // AudioManager finds one child source by each effect's name.
        foreach (string sound in System.Enum.GetNames(typeof(SoundEffects)))
            Part<AudioSource>(sound, audio.transform);
        audio.AddComponent<AudioManager>();
        Make("SocialController").AddComponent<SocialController>();
        Make("AdsController").AddComponent<AdsController>();
        Make("EventSystem").AddComponent<EventSystem>();
    }
}
