/*
 * Cash-offer button that closes the offer panel whether or not the ad was watched, adding
 * CashReward with the animated count only on completion.
 */
using UnityEngine;
using UnityEngine.UI;

public class LimitedCashRewardedButton : RewardedButton
{
    public Text limitedRewardText;
    public int CashReward;
    public override void EnableButton()
    {
        base.EnableButton();
    }

    public override void CollectReward()
    {

        // An already collected reward leaves the panel open and adds nothing.
        if (collectedDuringThisGame)
            return;

        UIController.Instance.HidePanelInstantly(UIPanelName.OFFER_CASH);

        base.CollectReward();

        MoneyManager.Instance.AddCash(CashReward, false);
    }

    public override void RewardedClosed()
    {
        base.RewardedClosed();
        UIController.Instance.HidePanelInstantly(UIPanelName.OFFER_CASH);
    }


}
