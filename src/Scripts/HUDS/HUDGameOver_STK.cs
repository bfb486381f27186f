/*
 * The game-over screen; it writes the final score and the best score after BEST, taking the best
 * score first.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDGameOver_STK : HUDElement {

    public Text ScoreText;
    public Text HighScoreText;

    public void SetValueGameOver(int _highScore, int _score) {
        ScoreText.text = _score.ToString();
        HighScoreText.text = "BEST " + _highScore;
    }
}
