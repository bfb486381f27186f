/*
 * Base class for buttons that follow rewarded-ad availability. Each button registers once in
 * MonetizationManager.rewardedButtons and activates or deactivates itself from
 * isRewardedAdAvailable. ShowRewardedVideo passes the button to the manager, and CollectReward
 * hides the button by default.
 */
using UnityEngine;

public class RewardedButton : MonoBehaviour {
    /// <summary>
    /// Static, so one flag is shared by every button of every subclass.
    /// </summary>
    public static bool collectedDuringThisGame = false;
    private bool inited = false;

    protected void Start()
    {
        if (MonetizationManager.Instance != null)
        {
            Initialize();
        }
    }

    public void Initialize()
    {
        inited = true;

        if (MonetizationManager.Instance != null)
        {
            // The Contains check keeps repeated Initialize calls from registering the button
            // twice.
            if (!MonetizationManager.rewardedButtons.Contains(this))
            {
                MonetizationManager.rewardedButtons.Add(this);
            }
            UpdateStatus();
        }
    }

    void OnEnable()
    {
        UpdateStatus();
    }

    void OnDestroy()
    {
        if (MonetizationManager.Instance != null && MonetizationManager.rewardedButtons.Contains(this))
        {
            MonetizationManager.rewardedButtons.Remove(this);
        }
    }

    public void UpdateStatus()
    {
        // A button enabled before Start initializes and registers itself here first.
        if (inited == false) Initialize();

        if (MonetizationManager.Instance != null)
        {
            if (MonetizationManager.Instance.isRewardedAdAvailable)
            {
                EnableButton();
            }
            else
            {
                // This deactivates the whole GameObject, so turning it back on needs an outside
                // call such as SetStatus.
                DisableButton();
            }
        } 
    }

    public void SetStatus(bool isActive)
    {
        if (isActive) EnableButton();
        else DisableButton();
    }

    public virtual void EnableButton()
    {
        gameObject.SetActive(true);
    }

    public void DisableButton()
    {
        gameObject.SetActive(false);
    }

    public virtual void CollectReward()
    {
        DisableButton();
    }

    public virtual void RewardedClosed()
    {
        //Here take your action once ad display is closed
    }

    public virtual void ShowRewardedVideo(string placementId)
    {
        if (MonetizationManager.Instance != null)
        {
            MonetizationManager.Instance.ShowRewarded(placementId, this);
        }
        else
        {
            Debug.LogError("No Monetization Manager found");
        }
    }
}
