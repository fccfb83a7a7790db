/*
 * Preloads the Game scene asynchronously with activation held back, then, once the splash screen
 * is no longer showing, schedules ActivateScene two seconds later so the loaded scene becomes
 * active.
 */
using UnityEngine;
using System.Collections;

public class LoadScene : MonoBehaviour {

    private AsyncOperation async;
    private string levelName = "Game";

    public int SecondsToLoad = 3;

    void Start()
    {
        StartCoroutine(LoadGame());
    }

    IEnumerator LoadGame()
    {
        async = Application.LoadLevelAsync(levelName);
        async.allowSceneActivation = false;
        yield return async;
    }

    void Update()
    {
        if(!Application.isShowingSplashScreen)
            Invoke("ActivateScene", 2f);
    }

    void ActivateScene()
    {
        async.allowSceneActivation = true;
    }
    
}
