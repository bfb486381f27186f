using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cash for the shop (handed on to MoneyManager) and the offline earnings (from OfflineManager)
/// </summary>
public class UpgradeManager : MonoBehaviour
{
    public static UpgradeManager Instance;

    [Header("Offline earnings")]
    public GameObject OfflineRewardPanel;
    public Text OfflineRewardText;
    public float OfflineCashPerMinute = 1f;

    public double CurrentCash
    {
        get
        {
            return MoneyManager.Instance.CurrentMoney;
        }
    }

    // cash earned since the last collection
    private double offlineRewardAmount
    {
        get
        {
            return System.Math.Floor(System.Math.Max(0, OfflineManager.Instance.MinutesSinceLastReward) * (double)OfflineCashPerMinute);
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    // the offline panel as the scene starts, whether or not a rewarded ad is ready for its button
    private void Start()
    {
        ShowOfflineReward();
    }

    public void RemoveCash(int n)
    {
        MoneyManager.Instance.RemoveCash(n);
    }

    public void ShowOfflineReward()
    {
        double reward = offlineRewardAmount;
        if (reward <= 0)
        {
            OfflineRewardPanel.SetActive(false);
            return;
        }
        OfflineRewardText.text = "+$" + ValueConvertor.ConvertDoubleToString(reward);
        OfflineRewardPanel.SetActive(true);
    }

    public void CollectOfflineReward(bool rewarded)
    {
        double reward = offlineRewardAmount * (rewarded ? 2 : 1);
        MoneyManager.Instance.AddCash(reward, false);
        OfflineManager.Instance.CollectReward();
        OfflineRewardPanel.SetActive(false);
    }
}
