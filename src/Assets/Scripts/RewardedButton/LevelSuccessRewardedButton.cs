/*
 * Level-win button offering triple the score as cash. After the ad it adds that cash with the
 * animated count and closes the win panel. It then opens the lottery if another rewarded ad is
 * ready, or else reloads scene 0 after 0.75 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSuccessRewardedButton : RewardedButton
{
    public float CurrentLevelSuccessReward;
    public Text tripleRewardText;

    public override void EnableButton()
    {
        base.EnableButton();
        // The shown value is rounded up to a whole number.
        tripleRewardText.text = "<size=150>$</size>" + Mathf.CeilToInt(GameManager.Instance.CurrentScore * 3);
    }

    public override void CollectReward()
    {
        if (collectedDuringThisGame)
            return;

        base.CollectReward();

        MoneyManager.Instance.AddCash(GameManager.Instance.CurrentScore * 3, false);

        UIController.Instance.HidePanel(UIPanelName.YOU_WIN);

        if (MonetizationManager.Instance.isRewardedAdAvailable)
        {
            UIController.Instance.ShowPanel(UIPanelName.LOTTERY);
            LotteryManager.Instance.Initialize();
        }
        else
        {
            Invoke("Retry", 0.75f);
        }
    }

    void Retry()
    {
        Application.LoadLevel(0);
    }
}
