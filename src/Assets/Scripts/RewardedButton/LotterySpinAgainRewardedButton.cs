/*
 * After a completed rewarded ad, restarts the lottery unless already collected this game.
 */
using UnityEngine;

public class LotterySpinAgainRewardedButton : RewardedButton
{
    public override void CollectReward()
    {
        if (collectedDuringThisGame)
            return;

        base.CollectReward();
        LotteryManager.Instance.Initialize();
    }


}
