/*
 * The gameplay screen: it shows the score and the new-best badge and runs a hidden countdown. When
 * the countdown expires it calls CheckRest on the game manager, unless the countdown was stopped.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD_GamePlay_STK : HUDElement {

    public Text ScoreText;
    public GameObject NewBest;

    private float timeLeft;
    private bool timerOn;

    void Update() {
        if (!timerOn) return;
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0) {
            // timerOn is cleared first, so CheckRest is called only once per countdown.
            timerOn = false;
            Singleton<GameManager_STK>.Instance.CheckRest();
        }
    }

    public void SetScore(int _score, bool _newBest) {
        ScoreText.text = _score.ToString();
        if (NewBest != null) NewBest.SetActive(_newBest);
    }

    public void StartTimer(float timer, float timerCombo) {
        timeLeft = timer;
        timerOn = true;
    }

    public void StopTimer() {
        timerOn = false;
    }
}
