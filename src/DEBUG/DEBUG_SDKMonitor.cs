/*
 * A debug panel that shows each frame whether the AdMob interstitial and rewarded video ads are
 * loaded, with buttons to show them. Start initializes the SDK, then creates and loads one
 * interstitial. The rewarded ad uses the shared RewardBasedVideoAd singleton, which this class
 * never loads.
 */
using UnityEngine;

using UnityEngine.UI;
using GoogleMobileAds.Api;

public class DEBUG_SDKMonitor : MonoBehaviour
{
    public Text Text_AdmobRewardedReady;
    public Text Text_AdmobInterstitialReady;

    private InterstitialAd interstitial;

    void Start ()
    {
        MobileAds.Initialize("YOUR_ADMOB_APP_ID");

        RequestInterstitial();
    }

    void Update()
    {
        // Shows null until Start has created the interstitial.
        if(interstitial != null)
            Text_AdmobInterstitialReady.text = "Interstitial loaded : " + interstitial.IsLoaded().ToString();
        else
            Text_AdmobInterstitialReady.text = "Interstitial loaded : " + "null ";
        Text_AdmobRewardedReady.text = "Rewarded loaded : " + RewardBasedVideoAd.Instance.IsLoaded().ToString();
    }

    public void ShowInterstitial ()
    {
        Debug.LogError("TRYING SHOW INTERSTITIAL ADMOB");
        // Needs Start to have run first. The interstitial is created once and is not requested
        // again after showing.
        interstitial.Show();
    }

    public void ShowRewarded ()
    {
        Debug.LogError("TRYING SHOW REWARDED ADMOB");
        RewardBasedVideoAd.Instance.Show();
    }

    
    private void RequestInterstitial()
    {
        // These ad units are configured to always serve test ads.
        string adUnitId = "ca-app-pub-3940256099942544/1033173712";

        // Create an interstitial.
        interstitial = new InterstitialAd(adUnitId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }
}
