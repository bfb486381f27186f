/*
 * Revive button: a completed rewarded ad revives the player. Closing the ad without the reward
 * hides the revive prompt and ends the game.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameOverRewardedButton : RewardedButton
{
    public override void EnableButton()
    {
        base.EnableButton();

    }

    public override void ShowRewardedVideo(string placementId)
    {
        base.ShowRewardedVideo(placementId);
    }

    public override void CollectReward()
    {
        // Skipped when a reward was already collected this game.
        if (collectedDuringThisGame)
            return;

        base.CollectReward();
        GameManager.Instance.Revive();
    }

    public override void RewardedClosed()
    {
        base.RewardedClosed();
        UIController.Instance.HidePanelInstantly(UIPanelName.ASK_REVIVE);
        GameManager.Instance.GameOver();
    }
}
