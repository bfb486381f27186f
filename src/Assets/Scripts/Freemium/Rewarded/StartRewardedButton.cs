/*
 * Rewarded start button offering cash equal to a quarter of each of two upgrade costs.
 */
using UnityEngine.UI;

public class StartRewardedButton : RewardedButton
{
    public Text startRewardText;
    public Upgrade pinCashUpgrade;
    public Upgrade offlineUpgrade;

    private float CurrentReward()
    {
        // Example: costs of 100 and 63 give 25 + 15.75 = 40.75, shown and paid as 40 after the int
        // cast.
        return pinCashUpgrade.CurrentUpgradeCost * 0.25f + offlineUpgrade.CurrentUpgradeCost * 0.25f;
    }

    public override void EnableButton()
    {
        if (MonetizationManager.Instance != null)
        {
            base.EnableButton();
            startRewardText.text = "+$" + ((int)CurrentReward()).ToString();
        }
    }

    public override void CollectReward()
    {
        // Returns without paying when the shared flag is already set.
        if (collectedDuringThisGame == true) return;
        base.CollectReward();

        MoneyManager.Instance.AddCash((int)CurrentReward(),false);
    }
}
