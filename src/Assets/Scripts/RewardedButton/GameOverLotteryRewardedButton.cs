/*
 * Game-over button that, after a completed rewarded ad, opens the lottery panel and starts a
 * lottery round; its wheel icon rocks back and forth meanwhile.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameOverLotteryRewardedButton : RewardedButton
{
    public GameObject wheelIcon;

    // Use this for initialization
    void Start()
    {
        LeanTween.cancel(wheelIcon);
        LeanTween.rotateAroundLocal(wheelIcon, Vector3.forward, 360, 2f).setEaseInOutSine().setLoopPingPong(0);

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

        UIController.Instance.ShowPanelInstantly(UIPanelName.LOTTERY);
        LotteryManager.Instance.Initialize();

    }


}
