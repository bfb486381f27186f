/*
 * The menu screen: it toggles the tutorial finger and writes the high score after BEST.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD_Menu_STK : HUDElement {

    public GameObject TutoFinger;
    public Text HighScoreText;

    public void DisplayTutoFinger(bool display) {
        TutoFinger.SetActive(display);
    }

    public void SetHighScore(int _highScore) {
        HighScoreText.text = "BEST " + _highScore;
    }
}
