/*
 * Routes game-specific HUD calls to the matching element. Each method looks up the element
 * registered for a UI type in the inherited elements dictionary and casts it to the concrete STK
 * element before forwarding the call. When no element is registered for that type the call does
 * nothing, and an element of another class makes the cast throw.
 */
using UnityEngine;

public class HUDManager_STK : HUDManager {

    public void DisplayTuto(bool display) {
        if (elements.TryGetValue(GameData.UI_Types.Menu, out HUDElement hud)) {
            ((HUD_Menu_STK)hud).DisplayTutoFinger(display);
        }
    }

    public void SetHighScore(int _highScore) {
        if (elements.TryGetValue(GameData.UI_Types.Menu, out HUDElement hud)) {
            ((HUD_Menu_STK)hud).SetHighScore(_highScore);
        }
    }

    public void SetScoreText(int _score, bool _newBest = false) {
        if (elements.TryGetValue(GameData.UI_Types.GamePlay, out HUDElement hud)) {
            ((HUD_GamePlay_STK)hud).SetScore(_score, _newBest);
        }
    }

    public void StartTimerGamePlay(float timer, float timerCombo) {
        if (elements.TryGetValue(GameData.UI_Types.GamePlay, out HUDElement hud)) {
            ((HUD_GamePlay_STK)hud).StartTimer(timer, timerCombo);
        }
    }

    public void StopTimerGamePlay() {
        if (elements.TryGetValue(GameData.UI_Types.GamePlay, out HUDElement hud)) {
            ((HUD_GamePlay_STK)hud).StopTimer();
        }
    }

    public void StartTimerRetry(float timer) {
        if (elements.TryGetValue(GameData.UI_Types.Retry, out HUDElement hud)) {
            ((HUDRetry_STK)hud).StartTimer(timer);
        }
    }

    public void CancelTimerRetry() {
        if (elements.TryGetValue(GameData.UI_Types.Retry, out HUDElement hud)) {
            ((HUDRetry_STK)hud).StopTimer();
        }
    }

    /// <summary>
    /// The high score is passed to the element first and the score second.
    /// </summary>
    public void SetValueGameOver(int _score, int _highScore) {
        if (elements.TryGetValue(GameData.UI_Types.GameOver, out HUDElement hud)) {
            ((HUDGameOver_STK)hud).SetValueGameOver(_highScore, _score);
        }
    }
}
