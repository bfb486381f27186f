using UnityEngine;
using UnityEngine.UI;

public class HUD_GamePlay_STK : HUDElement {

    public Text ScoreText;
    public GameObject NewBest;
    [Header("Shot timer (optional bars)")]
    public Image TimerFill;
    public Image ComboFill;

    private float timerDuration, comboDuration, timeLeft;
    private bool timerOn;

    void Update() {
        if (!timerOn) return;
        timeLeft -= Time.deltaTime;
        if (TimerFill != null) TimerFill.fillAmount = Mathf.Clamp01(timeLeft / timerDuration);
        if (ComboFill != null) ComboFill.fillAmount = comboDuration > 0 ? Mathf.Clamp01(1 - (timerDuration - timeLeft) / comboDuration) : 0;
        if (timeLeft <= 0) {
            timerOn = false;
            Singleton<GameManager_STK>.Instance.CheckRest();
        }
    }

    public void SetScore(int _score, bool _newBest) {
        ScoreText.text = _score.ToString();
        if (NewBest != null) NewBest.SetActive(_newBest);
    }

    public void StartTimer(float timer, float timerCombo) {
        timerDuration = timer;
        comboDuration = timerCombo;
        timeLeft = timer;
        timerOn = true;
    }

    public void StopTimer() {
        timerOn = false;
    }
}
