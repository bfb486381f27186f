/*
 * Rewarded button for offline earnings. On Start it registers with the monetization manager and
 * asks UpgradeManager to show the offline reward. Collecting is limited by the shared static flag
 * and pays out through CollectOfflineReward(true).
 */
using UnityEngine.UI;

public class OfflineRewardedButton : RewardedButton
{
    void Start()
    {
        if (MonetizationManager.Instance != null)
        {
            Initialize();

            UpgradeManager.Instance.ShowOfflineReward();
        }
    }

    public override void EnableButton()
    {
        if (MonetizationManager.Instance != null)
        {
            base.EnableButton();
            // Re-enabling resets the shared flag, which allows another collection.
            collectedDuringThisGame = false;
        }
    }

    public override void CollectReward()
    {
        if (collectedDuringThisGame == true) return;
        // Set before the payout, so a second call returns at the check above.
        collectedDuringThisGame = true;
        base.CollectReward();

        UpgradeManager.Instance.CollectOfflineReward(true);
    }
}
