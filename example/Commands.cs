/*
 * Drives the game from typed text: Run trims a command, and Do turns it into what a player would
 * produce. That input is a touch at a screen point, an Escape key, or a button's sound followed by
 * its click actions. Run then advances the engine one frame, or as many frames at
 * Scenes.FrameSeconds as a "wait N" asks for. Press and Tap report, instead of acting, when a
 * button is hidden or disabled or the game is not in play. "show" prints the shown object tree
 * through Describe after the frames. Every answer ends with Status's one-line summary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns a typed command into the tap, key or button press a player makes, and prints what the player sees.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Runs the command, then its frames (one, or N seconds of them for "wait N"), and returns what to print.
    /// </summary>
    public static string Run(string line)
    {
        line = line.Trim();
        int frames = 1;
        string said = null;
        float seconds;
        // Only a number in invariant form (a dot for decimals) counts as a wait: "wait 1.5" gives
        // 1.5 / (1/60) = 90 frames, "wait 0.001" rounds to 0 and runs none, and an unparsable
        // "wait x" falls through to Do and returns "unknown command: wait x".
        if (line.StartsWith("wait ") && float.TryParse(line.Substring(5), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            frames = (int)Math.Round(seconds / Scenes.FrameSeconds);
        else if (line != "show")
            said = Do(line);
        // A touch or key queued by Do is seen by the scripts in the first of these frames and
        // cleared at its end, so every command needs at least this one frame to take effect.
        for (int i = 0; i < frames; i++)
            Engine.Frame(Scenes.FrameSeconds);
        if (line == "show")
            said = Show();
        return (said == null ? "" : said + "\n") + Status();
    }

    static string Do(string command)
    {
        UIController ui = UIController.Instance;
        StoreController store = StoreController.instance;
        switch (command)
        {
            // Taps land at three quarters or one quarter of the screen width, at half its height;
            // a screen 1080 wide gives x = 810 for right and 270 for left.
            case "right": return Tap(0.75f);
            case "left": return Tap(0.25f);
            case "back":
                // Held for one frame, then let go in the command's own frame.
                Engine.HoldKey(KeyCode.Escape);
                Engine.Frame(Scenes.FrameSeconds);
                return null;
            case "store":
                // Each lambda stands for the button's click list; Press runs it only after its
                // checks pass, and its calls run in the order written.
                return Press(store.storeButton.gameObject, () => { ui.ShowStoreScreen(); store.EnterStore(); });
            case "play":
                return Press(store.playButton.gameObject, () =>
                {
                    store.Play();
                    ui.HideStoreScreen();
                    ui.MainMenu.SetActive(false);
                    ui.GameOverMenu.SetActive(false);
                    ui.Gameplay.SetActive(true);
                    GameManager.Instance.PlayCameraAnimation();
                });
            case "char next": return Press(store.characterRightButton, () => store.ChangeCharacter(true), "CharacterSwap");
            case "char prev": return Press(store.characterLeftButton, () => store.ChangeCharacter(false), "CharacterSwap");
            case "theme next": return Press(store.backgroundRightButton, () => store.ChangeBackground(true), "BackgroundSwap");
            case "theme prev": return Press(store.backgroundLeftButton, () => store.ChangeBackground(false), "BackgroundSwap");
            case "buy": return Press(store.buyButtonObj, store.BuyCharacter);
            // Buttons that no controller field holds are looked up by name under their panel.
            case "pause": return Press(Child(ui.Gameplay, "PauseButton"), ui.Pause);
            case "resume": return Press(Child(ui.PauseMenu, "ResumeButton"), ui.Resume);
            case "continue": return Press(ui.countdownButton.gameObject, ui.Continue);
            case "skip":
                return Press(Child(ui.CountdownMenu, "SkipButton"), () => { ui.Skip(); GameManager.Instance.GameOver(); });
            case "bonus": return Press(ui.bonusDiamondsButton.gameObject, ui.MoreDiamonds);
            case "gameover store":
                // This is the GameOverMenu's own StoreButton, a different object from the main
                // menu's StoreButton held by store.storeButton.
                return Press(Child(ui.GameOverMenu, "StoreButton"), () => { ui.OpenStoreGameOver(); ui.ShowStoreScreen(); ui.GameOverMenu.SetActive(false); });
            case "music": return Press(ui.musicButton.gameObject, AudioManager.instance.SwitchAudio);
            case "leaderboard": return Press(Child(ui.MainMenu, "LeaderboardButton"), SocialController.instance.ShowLeaderboard);
            case "credits": return Press(ui.creditsButton, () => ui.ShowCredits(true));
            case "credits back": return Press(ui.creditsBackButton, () => ui.ShowCredits(false));
            default: return "unknown command: " + command;
        }
    }

    static GameObject Child(GameObject panel, string name) { return panel.transform.FindChild(name).gameObject; }

    static string Tap(float across)
    {
        Engine.Tap(new Vector2(Screen.width * across, Screen.height / 2f));
        // The state is read before the touch is handled in Run's next frame, and the touch stays
        // queued even when the message says it does nothing.
        GameState state = GameManager.Instance.State;
        return state == GameState.InGame ? null : "the tap does nothing: the game is " + state;
    }

    /// <summary>
    /// A button does nothing while it is hidden or not interactable; otherwise it sounds and runs its click list.
    /// </summary>
    static string Press(GameObject button, Action click, string sound = "ButtonPress")
    {
        // activeInHierarchy is false when the button or any panel above it is inactive; "pause" on
        // the main menu gives "the PauseButton button is hidden".
        if (!button.activeInHierarchy)
            return "the " + button.name + " button is hidden";
        if (!button.GetComponent<Button>().interactable)
            return "the " + button.name + " button is not interactable";
        AudioManager.instance.PlaySoundEffectString(sound);
        click();
        return null;
    }

    public static string Status()
    {
        GameManager game = GameManager.Instance;
        UIController ui = UIController.Instance;
        // One decimal for the timer and invariant formatting, e.g. "InGame | score 3 | best 10 |
        // diamonds 5 | timer 7.5"; diamonds are read straight from the TotalDiamonds preference.
        string status = string.Format(CultureInfo.InvariantCulture, "{0} | score {1} | best {2} | diamonds {3} | timer {4:0.0}",
            game.State, game.Score, game.MaxScore, PlayerPrefs.GetInt("TotalDiamonds"), Timer.instance.currentTime);
        // Added only while one of the two countdown panels is itself active.
        if (ui.CountdownMenu.activeSelf || ui.CountdownUnpause.activeSelf)
            status += " | countdown " + ui.CountdownTimer.text;
        IEnumerable<string> line = QueueController.Instance.Characters.Select(c => c.name + (c.IsMonster ? " (monster)" : ""));
        return status + " | line: " + (line.Any() ? string.Join(", ", line) : "-");
    }

    /// <summary>
    /// The screen: every shown object with what it shows, panels with what is on them.
    /// </summary>
    static string Show()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject root in Engine.Objects.Where(o => o.transform.parent == null).ToList())
            Describe(root, "", screen);
        return screen.ToString().TrimEnd();
    }

    static void Describe(GameObject go, string indent, StringBuilder screen)
    {
        // The walk stops here, so the children of an inactive object are skipped too; characters,
        // sound sources and waypoint containers are always left out.
        if (!go.activeSelf || go.GetComponent<CharacterController>() != null || go.GetComponent<AudioSource>() != null || go.name.EndsWith("Waypoints"))
            return;
        List<string> parts = new List<string>();
        Text text = go.GetComponent<Text>();
        TextMesh mesh = go.GetComponent<TextMesh>();
        Button button = go.GetComponent<Button>();
        Image image = go.GetComponent<Image>();
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        Camera camera = go.GetComponent<Camera>();
        if (text != null)
            parts.Add("\"" + text.text + "\"");
        if (mesh != null)
            parts.Add("\"" + mesh.text.Replace("\n", " ") + "\"");
        if (button != null)
            parts.Add(button.interactable ? "button" : "button, not interactable");
        if (image != null && image.sprite != null)
            parts.Add(image.sprite.name);
        // A disabled SpriteRenderer adds nothing, as with StoreCharacter when Scenes builds it.
        if (sprite != null && sprite.enabled && sprite.sprite != null)
            parts.Add(sprite.sprite.name);
        if (camera != null)
            parts.Add(string.Format(CultureInfo.InvariantCulture, "camera at {0}, size {1:0.00}", go.transform.position, camera.orthographicSize));
        // Matches the material named "Grayscale" that Scenes gives to UIController and
        // StoreController as their grey one.
        if ((image != null && image.material != null && image.material.name == "Grayscale") || (sprite != null && sprite.enabled && sprite.material != null && sprite.material.name == "Grayscale"))
            parts.Add("grey");
        // An object with nothing to show is still printed, as a bare name, when it has children,
        // so a panel appears even if none of its children turn out visible.
        if (parts.Count == 0 && go.transform.childCount == 0)
            return;
        screen.AppendLine(indent + go.name + (parts.Count > 0 ? ": " + string.Join(", ", parts) : ""));
        for (int i = 0; i < go.transform.childCount; i++)
            Describe(go.transform.GetChild(i).gameObject, indent + "  ", screen);
    }
}
