/*
 * Counts down the retry offer each frame and shows whole seconds, rounded up. When the time runs
 * out it calls GameOver on the game manager, unless StopTimer came first.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDRetry_STK : HUDElement {

    public Text TimerText;

    private float timeLeft;
    private bool timerOn;

    void Update() {
        if (!timerOn) return;
        timeLeft -= Time.deltaTime;
        ShowTime();
        if (timeLeft <= 0) {
            timerOn = false;
            Singleton<GameManager_STK>.Instance.GameOver();
        }
    }

    public void StartTimer(float timer) {
        timeLeft = timer;
        timerOn = true;
        ShowTime();
    }

    public void StopTimer() {
        timerOn = false;
    }

    private void ShowTime() {
        // Example: with 2.1 seconds left it shows 3; below zero it shows 0.
        TimerText.text = Mathf.CeilToInt(Mathf.Max(timeLeft, 0)).ToString();
    }
}
