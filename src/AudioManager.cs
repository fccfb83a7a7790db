/*
 * Plays background music and sound effects from AudioSources on this object and its children, and
 * keeps a global mute stored in PlayerPrefs under MusicOff. Start looks up the sources, applies
 * the saved mute to AudioListener.volume and then starts the music; the effect methods assume
 * GetAudio has already run. Muting sets the listener volume to 0 and stops no source, so the music
 * keeps playing silently. SwitchAudio flips the setting, saves it and asks UIController to refresh
 * its button.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

    /// <summary>
    /// Only the first instance to start claims this field; a later one leaves it unchanged but
    /// still loads its own sources and starts its own music.
    /// </summary>
    public static AudioManager instance;
    /// <summary>
    /// Mirrors the MusicOff preference: true when the saved value is 0 or missing, false when it is
    /// positive.
    /// </summary>
    bool isAudioOn;

    AudioSource backgroundMusic;
    AudioSource jump;
    AudioSource fallWater;
    AudioSource fallGarbage;
    AudioSource fallSpace;
    AudioSource gameOver;
    AudioSource countdown;
    AudioSource buttonPress;
    AudioSource buyButton;
    AudioSource bonusDiamonds;
    AudioSource characterSwap;
    AudioSource backgroundSwap;
    
	void Start () 
    {
        if (instance == null)
        {
            instance = this;
        }

        GetAudio();
        UpdateMusic();

        // UpdateMusic has already muted the listener in this case; this branch adds the button
        // refresh, and only when the stored value is exactly 1.
        if (PlayerPrefs.GetInt("MusicOff") == 1)
        {
            AudioListener.volume = 0;
            UIController.Instance.UpdateMusicButton();
        }
        
        backgroundMusic.Play();

	}

    void GetAudio ()
    {
        // The music comes from this object's own AudioSource, and each effect comes from a child
        // with exactly the name given, so a missing or renamed child makes this lookup fail at
        // start.
        backgroundMusic = GetComponent<AudioSource>();
        jump = transform.FindChild("Jump").GetComponent<AudioSource>();
        fallWater = transform.FindChild("FallWater").GetComponent<AudioSource>();
        fallGarbage = transform.FindChild("FallGarbage").GetComponent<AudioSource>();
        fallSpace = transform.FindChild("FallSpace").GetComponent<AudioSource>();
        gameOver = transform.FindChild("GameOver").GetComponent<AudioSource>();
        countdown = transform.FindChild("Countdown").GetComponent<AudioSource>();
        buttonPress = transform.FindChild("ButtonPress").GetComponent<AudioSource>();
        buyButton = transform.FindChild("BuyButton").GetComponent<AudioSource>();
        bonusDiamonds = transform.FindChild("BonusDiamonds").GetComponent<AudioSource>();
        characterSwap = transform.FindChild("CharacterSwap").GetComponent<AudioSource>();
        backgroundSwap = transform.FindChild("BackgroundSwap").GetComponent<AudioSource>();
    }

    public void SwitchAudio ()
    {
        // Example: with MusicOff stored as 1, isAudioOn is false, so this call sets the volume to
        // 1 and stores 0; the next call reverses both.
        if (isAudioOn == true)
        {
            isAudioOn = false;
            AudioListener.volume = 0;
            PlayerPrefs.SetInt("MusicOff", 1);
        }
        else
        {
            isAudioOn = true;
            AudioListener.volume = 1;
            PlayerPrefs.SetInt("MusicOff", 0);
        }

        // The button is refreshed on every toggle, in both directions.
        UIController.Instance.UpdateMusicButton();
    }

    public void UpdateMusic ()
    {
        if (PlayerPrefs.GetInt ("MusicOff") > 0)
        {
            isAudioOn = false;
            AudioListener.volume = 0;
        }
        else
        {
            isAudioOn = true;
            AudioListener.volume = 1;
        }
    }

    /// <summary>
    /// Each enum value maps to one preloaded source, and values without a case are ignored. Play
    /// restarts a source that is already playing and does not layer a second copy.
    /// </summary>
    public void PlaySoundEffect (SoundEffects effect)
    {
        switch (effect)
        {
            case SoundEffects.Jump:
                jump.Play();
                break;
            case SoundEffects.FallWater:
                fallWater.Play();
                break;
            case SoundEffects.FallGarbage:
                fallGarbage.Play();
                break;
            case SoundEffects.FallSpace:
                fallSpace.Play();
                break;
            case SoundEffects.GameOver:
                gameOver.Play();
                break;
            case SoundEffects.Countdown:
                countdown.Play();
                break;
            case SoundEffects.ButtonPress:
                buttonPress.Play();
                break;
            case SoundEffects.BuyButton:
                buyButton.Play();
                break;
            case SoundEffects.BonusDiamonds:
                bonusDiamonds.Play();
                break;
            case SoundEffects.CharacterSwap:
                characterSwap.Play();
                break;
            case SoundEffects.BackgroundSwap:
                backgroundSwap.Play();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Same mapping as PlaySoundEffect, keyed by the enum member names as text. The match is
    /// case-sensitive, and an unknown or null string does nothing.
    /// </summary>
    public void PlaySoundEffectString (string effect)
    {
        switch (effect)
        {
            case "Jump":
                jump.Play();
                break;
            case "FallWater":
                fallWater.Play();
                break;
            case "FallGarbage":
                fallGarbage.Play();
                break;
            case "FallSpace":
                fallSpace.Play();
                break;
            case "GameOver":
                gameOver.Play();
                break;
            case "Countdown":
                countdown.Play();
                break;
            case "ButtonPress":
                buttonPress.Play();
                break;
            case "BuyButton":
                buyButton.Play();
                break;
            case "BonusDiamonds":
                bonusDiamonds.Play();
                break;
            case "CharacterSwap":
                characterSwap.Play();
                break;
            case "BackgroundSwap":
                backgroundSwap.Play();
                break;
            default:
                break;
        }
    }
}
