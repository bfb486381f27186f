using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GameAnalyticsSDK;
using GoogleMobileAds.Api;

public class MonetizationManager : MonoBehaviour
{
    public bool ActivateAds;
    public bool TestAdPlacementIds;
    public bool TestDeviceMode;
    public string TestDeviceId;
    private static int sessionCount = 0;

    [Header("Unity Ads")]
    public bool OverrideWithUnityAds;
    public string UnityAds_PlacementRewarded;
    public string UnityAds_PlacementIntestitial;

    public static MonetizationManager Instance;

    [Header("AdMob")]
    public string AdMobAppIdAndroid;
    public string AdMobInterstitialIdAndroid;
    public string AdMobRewardedIdAndroid;
    public string AdMobAppIdIos;
    public string AdMobInterstitialIdIos;
    public string AdMobRewardedIdIos;
    public RewardBasedVideoAd AdmobRewarded;
    private bool hasCompletedLastRewarded;

    [Header("Ad Settings")]
    public float AdShowingFrequency = 30f;
    private float lastTimeAnAdShowed;
    private string lastRewardTypeShowing;

    [Header("Tenjin")]
    public string TenjinApiKey;
    BaseTenjin TenjinInstance;


    public bool isRewardedAdAvailable
    {
        get
        {
            if (!ActivateAds) return false;
            if (OverrideWithUnityAds)
            {
                return Advertisement.IsReady();
            }
            else
            {
                if (AdmobRewarded.IsLoaded())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }

    public bool isRewardedLoaded;

    public static int CurrentSession
    {
        get
        {
            return sessionCount;
        }
    }

    public static List<RewardedButton> rewardedButtons = new List<RewardedButton>();

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;

            GameAnalytics.Initialize();

            DontDestroyOnLoad(gameObject);

            ResetTime();

            InitializeAds();

            TenjinInstance = Tenjin.getInstance(TenjinApiKey);
            TenjinInstance.Connect();

            sessionCount = 0;
        }
        else
        {
            sessionCount++;
            Destroy(gameObject);
        }
    }

    void Start()
    {
        foreach (RewardedButton b in rewardedButtons)
        {
            b.Initialize();
        }

        if (ActivateAds)
        {
            CancelInvoke("UpdateAllRewardedButtonStates");
            InvokeRepeating("UpdateAllRewardedButtonStates", 1f, 1f);
        }


    }

    private bool scheduledShow;

    void Update()
    {
        if (scheduledShow)
        {
            scheduledShow = false;
            ShowAllRewardedButtons();
        }

        if (runRewardedCallback)
        {
            callbackRewardBasedVideoClosed();
            runRewardedCallback = false;
        }

        if (runInterstitialCallback)
        {
            ResetTime();
            RequestAdMobInterstitial();
            runInterstitialCallback = false;
        }

    }

    public void ResetTime()
    {
        lastTimeAnAdShowed = Time.time;
    }

    private void InitializeAds()
    {
        if (!ActivateAds) return;

        if (TestAdPlacementIds)
        {
            Debug.LogError("Ad Test Mode enabled");
        }

        if (OverrideWithUnityAds)
        {
        }
        else
        {
#if UNITY_IOS
            interstitialUnitId = AdMobInterstitialIdIos;
            rewardedUnitId = AdMobRewardedIdIos;
            AdMobAppId = AdMobAppIdIos;
#else
            interstitialUnitId = AdMobInterstitialIdAndroid;
            rewardedUnitId = AdMobRewardedIdAndroid;
            AdMobAppId = AdMobAppIdAndroid;
#endif

            if (TestAdPlacementIds)
            {
                interstitialUnitId = "ca-app-pub-3940256099942544/8691691433";
                rewardedUnitId = "ca-app-pub-3940256099942544/5224354917";
            }

            AdmobRewarded = RewardBasedVideoAd.Instance;

            RequestAdMobInterstitial();
            RequestRewardBasedVideo();
        }
    }

    private void RequestAdMobInterstitial()
    {
        if (AdmobInterstitial != null)
        {
            AdmobInterstitial.Destroy();
        }

        AdmobInterstitial = new InterstitialAd(interstitialUnitId);
        AdmobInterstitial.OnAdFailedToLoad += HandleOnInterstitialFailedToLoad;
        AdmobInterstitial.OnAdClosed += HandleOnInterstitialClosed;

        AdRequest request;
        if (TestDeviceMode)
        {
            request = new AdRequest.Builder().AddTestDevice(TestDeviceId).Build();
        }
        else
        {
            request = new AdRequest.Builder().Build();
        }
        AdmobInterstitial.LoadAd(request);
    }

    public void RequestRewardBasedVideo()
    {
        HideAllRewardedButtons();
        isRewardedLoaded = false;
        AdmobRewarded.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        AdmobRewarded.OnAdClosed -= HandleRewardBasedVideoClosed;
        AdmobRewarded.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
        AdmobRewarded.OnAdLoaded -= HandleRewardBasedVideoLoaded;
        AdmobRewarded.OnAdRewarded += HandleRewardBasedVideoRewarded;
        AdmobRewarded.OnAdClosed += HandleRewardBasedVideoClosed;
        AdmobRewarded.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        AdmobRewarded.OnAdLoaded += HandleRewardBasedVideoLoaded;
        AdRequest request;
        if (TestDeviceMode)
        {
            request = new AdRequest.Builder().AddTestDevice(TestDeviceId).Build();
        }
        else
        {
            request = new AdRequest.Builder().Build();
        }
        AdmobRewarded.LoadAd(request, rewardedUnitId);
    }

    /// <summary>
    //////////////////////////////////////
    /// ADVERTISEMENT DISPLAY
    /// /////////////////////////////////
    /// </summary>

    public System.Action callbackToRun;
    public bool runInterstitialCallback;
    public bool runRewardedCallback;
    private string AdMobAppId;
    private string interstitialUnitId;
    private string rewardedUnitId;

    public InterstitialAd AdmobInterstitial;

    public void ShowInterstitial()
    {
        if (!ActivateAds) return;


        if (Time.time - lastTimeAnAdShowed < AdShowingFrequency)
        {
            return;
        }

        if (OverrideWithUnityAds)
        {
            GameAnalytics.NewDesignEvent("Interstitial:Displayed");
            TenjinInstance.SendEvent("Interstitial:Displayed");
            Advertisement.Show(UnityAds_PlacementIntestitial);
            ResetTime();
            return;
        }

        Debug.Log("Try to show an ad");
        if (AdmobInterstitial.IsLoaded())
        {
            GameAnalytics.NewDesignEvent("Interstitial:Displayed");
            TenjinInstance.SendEvent("Interstitial:Displayed");
            AdmobInterstitial.Show();
        }
        else
        {
            Debug.Log("No Interstitial to display");
        }
    }

    public RewardedButton lastRewardedButtonClicked;

    public void ShowRewarded(string type, RewardedButton buttonClicked)
    {
        if (!ActivateAds) return;
        Time.timeScale = 0;
        lastRewardTypeShowing = type;
        lastRewardedButtonClicked = buttonClicked;

        if (OverrideWithUnityAds)
        {
            ShowOptions options = new ShowOptions
            {
                resultCallback = HandleShowResult
            };
            Advertisement.Show(UnityAds_PlacementRewarded, options);
            return;
        }

        if (AdmobRewarded.IsLoaded())
        {
            hasCompletedLastRewarded = false;
            if (lastRewardTypeShowing == "gameoverreward")
            {
                GameAnalytics.NewDesignEvent("Rewarded:Displayed:Revive");
                TenjinInstance.SendEvent("Rewarded:Displayed:Revive");
            }
            else if (lastRewardTypeShowing == "levelsuccessreward")
            {
                GameAnalytics.NewDesignEvent("Rewarded:Displayed:LevelSuccess");
                TenjinInstance.SendEvent("Rewarded:Displayed:LevelSuccess");
            }
            else if (lastRewardTypeShowing == "startreward")
            {
                GameAnalytics.NewDesignEvent("Rewarded:Displayed:StartCashBonus");
                TenjinInstance.SendEvent("Rewarded:Displayed:StartCashBonus");
            }
            else if (lastRewardTypeShowing == "offlinereward")
            {
                GameAnalytics.NewDesignEvent("Rewarded:Displayed:OfflineReward");
                TenjinInstance.SendEvent("Rewarded:Displayed:OfflineReward");
            }
            else if (lastRewardTypeShowing == "shopreward")
            {
                GameAnalytics.NewDesignEvent("Rewarded:Displayed:ShopReward");
                TenjinInstance.SendEvent("Rewarded:Displayed:ShopReward");
            }
            else if (lastRewardTypeShowing == "upgradereward")
            {
                GameAnalytics.NewDesignEvent("Rewarded:Displayed:UpgradeReward");
                TenjinInstance.SendEvent("Rewarded:Displayed:UpgradeReward");
            }
            else if (lastRewardTypeShowing == "limitedreward")
            {
                GameAnalytics.NewDesignEvent("Rewarded:Displayed:LimitedOfferReward");
                TenjinInstance.SendEvent("Rewarded:Displayed:LimitedOfferReward");
            }
            else if (lastRewardTypeShowing == "boostreward")
            {
                GameAnalytics.NewDesignEvent("Rewarded:Displayed:BoostReward");
                TenjinInstance.SendEvent("Rewarded:Displayed:BoostReward");
            }
            else
            {
                GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, "Rewarded:Displayed:CodeError");
                TenjinInstance.SendEvent("Rewarded:Displayed:CodeError");
            }
            AdmobRewarded.Show();
        }
        else
        {
            Debug.LogWarning("No rewarded loaded to display");
            Time.timeScale = 1;
            RequestRewardBasedVideo();
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        Time.timeScale = 1;
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                ValidateRewarded();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                CloseRewardedBeforeValidation();
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                CloseRewardedBeforeValidation();
                break;
        }
    }


    //Interstitials
    public void HandleOnInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        runInterstitialCallback = true;
    }

    public void HandleOnInterstitialClosed(object sender, EventArgs args)
    {
        runInterstitialCallback = true;
    }

    //Rewarded
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        isRewardedLoaded = false;
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        hasCompletedLastRewarded = true;
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        runRewardedCallback = true;
    }
    public void callbackRewardBasedVideoClosed()
    {
        Time.timeScale = 1;
        ResetTime();

        if (hasCompletedLastRewarded)
        {
            ValidateRewarded();
        }
        else
        {
            CloseRewardedBeforeValidation();
        }
        RequestRewardBasedVideo();
    }

    void ValidateRewarded()
    {
        Time.timeScale = 1;

        if (lastRewardedButtonClicked != null)
            lastRewardedButtonClicked.CollectReward();


        if (lastRewardTypeShowing == "gameoverreward")
        {
            GameAnalytics.NewDesignEvent("Rewarded:Watched:Revive");
        }
        else if (lastRewardTypeShowing == "levelsuccessreward")
        {
            GameAnalytics.NewDesignEvent("Rewarded:Watched:LevelSuccess");
        }
        else if (lastRewardTypeShowing == "startreward")
        {
            GameAnalytics.NewDesignEvent("Rewarded:Watched:StartCashBonus");
        }
        else if (lastRewardTypeShowing == "offlinereward")
        {
            GameAnalytics.NewDesignEvent("Rewarded:Watched:OfflineReward");
        }
        else if (lastRewardTypeShowing == "shopreward")
        {
            GameAnalytics.NewDesignEvent("Rewarded:Watched:ShopReward");
        }
        else if (lastRewardTypeShowing == "upgradereward")
        {
            GameAnalytics.NewDesignEvent("Rewarded:Watched:UpgradeReward");
        }
        else if (lastRewardTypeShowing == "limitedreward")
        {
            GameAnalytics.NewDesignEvent("Rewarded:Watched:LimitedOfferReward");
        }
        else if (lastRewardTypeShowing == "boostreward")
        {
            GameAnalytics.NewDesignEvent("Rewarded:Watched:BoostReward");
        }
        else
        {
            GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, "Rewarded:Watched:CodeError");
        }
        VibrationManager.VibrateSuccess();
        ResetTime();
        hasCompletedLastRewarded = false;
    }

    void CloseRewardedBeforeValidation()
    {
        Time.timeScale = 1;

        if (lastRewardedButtonClicked != null)
            lastRewardedButtonClicked.RewardedClosed();


        if (lastRewardTypeShowing == "gameoverreward")
        {
            GameAnalytics.NewDesignEvent("Rewarded:Closed:Revive");
        }
        else if (lastRewardTypeShowing == "levelsuccessreward")
        {
            GameAnalytics.NewDesignEvent("Rewarded:Closed:LevelSuccess");
        }
        else if (lastRewardTypeShowing == "startreward")
        {
            GameAnalytics.NewDesignEvent("Rewarded:Closed:StartCashBonus");
        }
        else if (lastRewardTypeShowing == "offlinereward")
        {
            GameAnalytics.NewDesignEvent("Rewarded:Closed:OfflineReward");
        }
        else if (lastRewardTypeShowing == "shopreward")
        {
            GameAnalytics.NewDesignEvent("Rewarded:Closed:ShopReward");
        }
        else if (lastRewardTypeShowing == "upgradereward")
        {
            GameAnalytics.NewDesignEvent("Rewarded:Closed:UpgradeReward");
        }
        else if (lastRewardTypeShowing == "limitedreward")
        {
            GameAnalytics.NewDesignEvent("Rewarded:Closed:LimitedOfferReward");
        }
        else if (lastRewardTypeShowing == "boostreward")
        {
            GameAnalytics.NewDesignEvent("Rewarded:Closed:BoostReward");
        }
        else
        {
            GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, "Rewarded:Closed:CodeError");
        }
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        isRewardedLoaded = true;
        scheduledShow = true;
    }

    //Buttons


    public void UpdateAllRewardedButtonStates()
    {
        if (isRewardedAdAvailable)
        {
            ShowAllRewardedButtons();
        }
        else
        {
            HideAllRewardedButtons();
        }


    }

    public void HideAllRewardedButtons()
    {
        foreach (RewardedButton b in rewardedButtons.ToArray())
        {
            if (b == null)
            {
                rewardedButtons.Remove(b);
                continue;
            }

            b.SetStatus(false);
        }
    }

    public void ShowAllRewardedButtons()
    {
        foreach (RewardedButton b in rewardedButtons.ToArray())
        {
            if (b == null)
            {
                rewardedButtons.Remove(b);
                continue;
            }

            b.SetStatus(true);
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
    }
}
