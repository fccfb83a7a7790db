/*
 * Runs the draining time bar. While isOn is set, Update lowers currentTime by the frame time plus
 * a difficulty step and mirrors the result into the slider. When currentTime reaches zero, Update
 * logs a game-over event and calls GameManager's BeforeStartCountDown and then StartCountdown.
 * IncreaseTimer adds IncreaseRate, capped at maxTime, and DecreaseTimer subtracts down to 0.
 * StartTimer resets the bar and starts it, ContinueTimer resumes without a reset, and
 * StartTimerHalf refills half.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public static Timer instance;

    [Header("Settings")]
    public Slider slider;
    public float maxTime;
    public float filter;

    [HideInInspector]
    public float currentTime;

    public bool isOn;

    public RectTransform normalRect;
    public RectTransform fillRect;

    float totalTime;

    public float interval;

    public float IncreaseRate;
    public float decreaseRate;
    /// <summary>
    /// Extra amount subtracted every frame, not scaled by time; ClearTimer resets it to 0.01 and
    /// Update raises it to at most maxDifficulty.
    /// </summary>
    float difficulty = 0.01f;
    float maxDifficulty = 0.11f;
    public float minFilter;

    void Start()
    {
        // Only the first Timer to start becomes instance.
        if (instance == null)
        {
            instance = this;
        }

        currentTime = maxTime;

        slider.maxValue = maxTime;
        slider.minValue = 0;

        Debug.Log("WIDTH: " + normalRect.rect.width);

        fillRect.sizeDelta = new Vector2(normalRect.rect.width, fillRect.sizeDelta.y);
    }

    public void ClearTimer()
    {
        currentTime = maxTime;
        slider.value = maxTime;
        slider.maxValue = maxTime;
        slider.minValue = 0;

        filter = 1.0f;
        difficulty = 0.01f;
    }

    public void StartTimer()
    {
        isOn = true;

        ClearTimer();
        Debug.Log("ANCHOR: " + normalRect.anchoredPosition);
    }

    public void ContinueTimer()
    {
        isOn = true;
    }

    public void StartTimerHalf()
    {
        isOn = true;

        currentTime = maxTime / 2;

        slider.maxValue = maxTime;
        slider.minValue = 0;

        slider.value = currentTime;

        // In Unpause the half refill is set but the timer stays off until ContinueTimer or
        // StartTimer turns it on.
        if (GameManager.Instance.State == GameState.Unpause)
        {
            isOn = false;
        }
        else
        {
            isOn = true;
        }
    }

    public void StopTimer()
    {
        isOn = false;
    }

    public void IncreaseTimer()
    {
        currentTime += IncreaseRate;

        if (currentTime > maxTime)
        {
            currentTime = maxTime;
        }
    }

    public void DecreaseTimer(float timeToDecrease)
    {
        currentTime -= timeToDecrease;

        if (currentTime < 0)
        {
            currentTime = 0;
        }
    }

    void Update()
    {
        if(isOn)
        {
            // At 60 fps with difficulty 0.01, one second drains about 1 + 60 × 0.01 = 1.6 units.
            currentTime -= Time.deltaTime + difficulty;

            if(currentTime <= 0)
            {
                currentTime = 0;

                // Rounds the score down to a multiple of 5 for logging, e.g. 23 logs as 20.
                int scoreLogged = GameManager.Instance.Score - (GameManager.Instance.Score % 5);
                Analytics.instance.LogEvent("Game Over", "Timer", scoreLogged.ToString());

                GameManager.Instance.BeforeStartCountDown();
                GameManager.Instance.StartCountdown();
            }

            if(totalTime > interval)
            {
                // Every interval seconds, filter drops and difficulty rises by decreaseRate; with
                // a decreaseRate of 0.01, difficulty climbs from 0.01 to its 0.11 cap after ten
                // intervals.
                filter = Mathf.Max(filter - decreaseRate, minFilter);
                difficulty = Mathf.Min(maxDifficulty, difficulty + decreaseRate);
                totalTime = 0;

                Debug.Log("Difficulty: " + difficulty);
            }

            slider.value = currentTime;
            totalTime += Time.deltaTime;
        }
    }
}
