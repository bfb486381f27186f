using Xunit;
using UnityEngine;

// The stand-in engine's world is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty world: no objects, prefs, time, input, ads or recorded events.
public abstract class HostTest
{
	/// <summary>
	/// xUnit creates a fresh instance per test, so this reset runs before every test.
	/// </summary>
	protected HostTest()
	{
		Host.Reset();
		GameAnalyticsSDK.GameAnalytics.TestReset();
		UnityEngine.Advertisements.Advertisement.TestReset();
		GoogleMobileAds.Api.RewardBasedVideoAd.TestReset();
		GoogleMobileAds.Api.InterstitialAd.TestReset();
		Tenjin.TestReset();
		Facebook.Unity.FB.TestReset();
	}
}
