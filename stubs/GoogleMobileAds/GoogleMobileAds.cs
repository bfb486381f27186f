// Stand-in for Google Mobile Ads (AdMob): no network; an ad is there only when a test's own call (TestLoad) puts it there.
using System;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize(string appId) { }
	}

	public class AdRequest
	{
		public class Builder
		{
			readonly AdRequest request = new AdRequest();
			public Builder AddTestDevice(string deviceId) => this;
			public AdRequest Build() => request;
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class Reward : EventArgs { }

	// The rewarded video: one shared instance. LoadAd succeeds (OnAdLoaded) only when an ad is there, else OnAdFailedToLoad.
	public class RewardBasedVideoAd
	{
		static RewardBasedVideoAd instance = new RewardBasedVideoAd();
		public static RewardBasedVideoAd Instance => instance;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		bool loaded, watchedToEnd;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
			else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
		}

		public bool IsLoaded() => loaded;

		// The ad plays at once: OnAdRewarded if it is watched to the end, then OnAdClosed.
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			if (watchedToEnd) OnAdRewarded?.Invoke(this, new Reward());
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		// Called only by tests: a rewarded ad arrives (OnAdLoaded); it will be watched to the end or closed early.
		public static void TestLoad(bool watchedToEnd)
		{
			instance.loaded = true;
			instance.watchedToEnd = watchedToEnd;
			instance.OnAdLoaded?.Invoke(instance, EventArgs.Empty);
		}

		// Called only by tests: a fresh instance, no ad, no listeners.
		public static void TestReset() { instance = new RewardBasedVideoAd(); }
	}

	// An interstitial: its LoadAd succeeds only if a test made one available (TestLoad), else OnAdFailedToLoad;
	// as from the SDK's own thread, the outcome is reported on the next frame, after LoadAd has returned.
	public class InterstitialAd
	{
		static int available;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;

		bool loaded, destroyed;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request) => UnityEngine.Host.Post(() =>
		{
			if (!destroyed && available > 0)
			{
				available--;
				loaded = true;
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			}
			else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
		});

		public bool IsLoaded() => loaded && !destroyed;

		public void Show()
		{
			if (!IsLoaded()) return;
			loaded = false;
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy() { destroyed = true; loaded = false; }

		// Called only by tests: one interstitial becomes available; the next LoadAd gets it.
		public static void TestLoad() { available++; }

		// Called only by tests: no interstitial available.
		public static void TestReset() { available = 0; }
	}
}
