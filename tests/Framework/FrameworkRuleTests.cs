using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using GameAnalyticsSDK;
using GoogleMobileAds.Api;
using Xunit;

public class FrameworkRuleTests : FrameworkTest
{
	[Fact]
	public void GameOver_OffersReviveOnlyInSessionWithReadyAd_DeclinedAdEndsTheGame()
	{
		var g = LoadGame();
		RewardBasedVideoAd.TestLoad(false);
		Host.Step();
		g.GM.GameOver();
		Assert.Equal(GameState.GAME_OVER, g.GM.CurrentGameState);
		Assert.Equal(1, Ended);

		g.GM.StartSession();
		g.GM.GameOver();
		Assert.Equal(GameState.ASK_REVIVE, g.GM.CurrentGameState);
		Assert.True(g.Panel(UIPanelName.ASK_REVIVE).activeSelf);
		Assert.Equal(1, Ended);
		g.Revive.ShowRewardedVideo("gameoverreward");
		Host.Step();
		Assert.Equal(GameState.GAME_OVER, g.GM.CurrentGameState);
		Assert.True(g.Panel(UIPanelName.GAME_OVER).activeSelf);
		Assert.False(g.Panel(UIPanelName.ASK_REVIVE).activeSelf);
		Assert.Equal(2, Ended);
		Assert.Equal(new[] { "Rewarded:Displayed:Revive", "Rewarded:Closed:Revive" }, GameAnalytics.DesignEvents);
	}

	[Fact]
	public void LevelSuccess_ThenRetry_ReloadsAndTriesInterstitialFromSecondSession()
	{
		InterstitialAd.TestLoad();
		var g = LoadGame();
		Host.Step();
		g.GM.StartSession();
		g.GM.LevelSuccess();
		Assert.Equal(GameState.LEVEL_SUCCESS, g.GM.CurrentGameState);
		Assert.True(g.Panel(UIPanelName.LEVEL_SUCCESS).activeSelf);
		Assert.Equal(1, Ended);
		Host.Run(30.1f);
		Assert.Empty(GameAnalytics.DesignEvents);

		g.GM.Retry();
		Host.Step(2);
		Assert.NotSame(g.GM, GameManager.Instance);
		Assert.Equal(1, MonetizationManager.CurrentSession);
		Assert.Equal(new[] { "Interstitial:Displayed" }, GameAnalytics.DesignEvents);
	}

	[Fact]
	public void Money_OldIntKeyMigrated_RefusedWhenShort_NoTickWithSoundOff()
	{
		PlayerPrefs.SetInt("Key_CurrentCash", 300);
		PlayerPrefs.SetInt(UserConfig.Key_SoundFX, 0);
		var g = LoadGame();
		Host.Step();
		Assert.StartsWith("300", g.Cash.text);
		Assert.Equal(300, g.Money.CurrentMoney);

		g.Money.RemoveCash(301);
		Assert.Equal(300, g.Money.CurrentMoney);
		g.Money.RemoveCash(100);
		Assert.Equal(200, g.Money.CurrentMoney);
		Assert.Equal("-$100", g.Money.AddCashValueDisplayer.text);
		Assert.Equal(g.Money.RemoveCashColor, g.Money.AddCashValueDisplayer.color);
		g.Money.AddCash(-50);
		Assert.Equal(200, g.Money.CurrentMoney);

		g.Money.AddCash(2500000, false);
		Host.Run(1.5f);
		Assert.Equal("<size=100>$</size>2.5M", g.Cash.text);
		Assert.Empty(g.Money.CashTickAudioSource.played);
	}

	[Fact]
	public void Lottery_SpinAgainUntilTheLimitThenOnlyContinue_PicksByRarity()
	{
		var g = LoadGame(s => { s.Rewards[1].rewardRarity = 0; s.Rewards[2].rewardRarity = 3; });
		Host.Step();
		OpenLottery(g);
		g.Lottery.SpinWheel();
		Host.Run(3.1f);
		Assert.True(g.SpinAgainSlot.activeSelf);
		Assert.True(g.Lottery.continueButton.activeSelf);
		Watch(g.SpinAgain, "boostreward");
		Assert.True(g.Lottery.spinButton.activeSelf);
		Assert.False(g.SpinAgainSlot.activeSelf);
		Assert.False(g.Lottery.continueButton.activeSelf);
		g.Lottery.SpinWheel();
		Host.Run(3.1f);
		Assert.False(g.SpinAgainSlot.activeSelf);
		Assert.True(g.Lottery.continueButton.activeSelf);

		var wins = new int[3];
		for (int i = 0; i < 40; i++)
		{
			g.Lottery.SpinWheel();
			wins[Array.IndexOf(g.Rewards, g.Lottery.wonReward)]++;
		}
		Assert.Equal(0, wins[1]);
		Assert.InRange(wins[2], 22, 38);
	}

	[Fact]
	public void RewardedButtons_TripleCashThenBackToStart_CashOfferPaidOrClosed()
	{
		PlayerPrefs.SetString("Key_CurrentMoney", "50");
		var g = LoadGame();
		Host.Step();
		g.GM.StartSession();
		g.GM.AddScore(20);
		g.GM.LevelSuccess();
		Watch(g.Triple, "levelsuccessreward");
		Assert.Equal("<size=150>$</size>60", g.Triple.tripleRewardText.text);
		Assert.Equal(110, g.Money.CurrentMoney);
		Host.Run(0.8f);
		Assert.NotSame(g.GM, GameManager.Instance);

		RewardBasedVideoAd.TestLoad(false);
		Host.Step();
		G.Items[2].Action();
		Assert.True(G.Panel(UIPanelName.OFFER_CASH).activeSelf);
		G.Offer.ShowRewardedVideo("limitedreward");
		Host.Step();
		Assert.False(G.Panel(UIPanelName.OFFER_CASH).activeSelf);
		Assert.Equal(110, G.Money.CurrentMoney);
		Assert.Equal("Rewarded:Closed:LimitedOfferReward", GameAnalytics.DesignEvents.Last());

		RewardBasedVideoAd.TestLoad(true);
		Host.Step();
		G.Items[2].Action();
		G.Offer.ShowRewardedVideo("limitedreward");
		Host.Step();
		Assert.False(G.Panel(UIPanelName.OFFER_CASH).activeSelf);
		Assert.Equal(210, G.Money.CurrentMoney);
	}

	[Fact]
	public void Interstitial_RetriedAfterFailedLoad()
	{
		var g = LoadGame();
		Assert.False(g.Ads.AdmobInterstitial.IsLoaded());
		InterstitialAd.TestLoad();
		Host.Step();
		Assert.True(g.Ads.AdmobInterstitial.IsLoaded());
		Host.Run(30.1f);
		g.Ads.ShowInterstitial();
		Assert.Equal(new[] { "Interstitial:Displayed" }, GameAnalytics.DesignEvents);
	}

	[Fact]
	public void UnityAds_WhenOverridden_RewardedPaysAndInterstitialWaitsForFrequency()
	{
		var g = LoadGame(s => s.Ads.OverrideWithUnityAds = true);
		Host.Run(1.1f);
		Assert.False(g.Bonus.gameObject.activeSelf);
		Advertisement.TestLoad(true);
		Host.Run(1f);
		Assert.True(g.Bonus.gameObject.activeSelf);
		g.Bonus.ShowRewardedVideo("startreward");
		Assert.Equal("rewardedVideo", Advertisement.LastPlacementShown);
		Assert.Equal(75, g.Money.CurrentMoney);
		Assert.Equal(1f, Time.timeScale);

		Advertisement.TestLoad(true);
		g.Ads.ShowInterstitial();
		Assert.Equal("rewardedVideo", Advertisement.LastPlacementShown);
		Host.Run(30.1f);
		g.Ads.ShowInterstitial();
		Assert.Equal("video", Advertisement.LastPlacementShown);
		Assert.Equal("Interstitial:Displayed", GameAnalytics.DesignEvents.Last());
	}

	[Fact]
	public void Shop_RefusedWhenShort_CashOfferedOnlyForPricedItemsWithAd_UnlockedByLevel()
	{
		PlayerPrefs.SetString("Key_CurrentMoney", "150");
		PlayerPrefs.SetInt("LM_CurrentLevel", 1);
		var g = LoadGame();
		Host.Step();
		CustomItem costly = g.Items[2], byLevel = g.Items[3];
		float x = costly.transform.localPosition.x;
		costly.Action();
		Assert.Equal(Color.red, costly.PriceDisplayer.color);
		Assert.Same(g.Sound.FailedUpgrade, g.Sound.SFXSource.played.Last());
		Assert.False(g.Panel(UIPanelName.OFFER_CASH).activeSelf);
		Host.Step(2);
		Assert.NotEqual(x, costly.transform.localPosition.x);
		Host.Run(0.5f);
		Assert.Equal(x, costly.transform.localPosition.x);
		Assert.Equal(Color.black, costly.PriceDisplayer.color);
		Assert.Equal(150, g.Money.CurrentMoney);
		Assert.False(g.Skins[2].activeSelf);

		RewardBasedVideoAd.TestLoad(true);
		Host.Step();
		byLevel.Action();
		Assert.Equal(Color.red, byLevel.PriceDisplayer.color);
		Assert.False(g.Panel(UIPanelName.OFFER_CASH).activeSelf);
		costly.Action();
		Assert.True(g.Panel(UIPanelName.OFFER_CASH).activeSelf);

		g.Levels.LevelUp();
		g.Levels.LevelUp();
		byLevel.Action();
		Assert.True(byLevel.Owned);
		Assert.True(g.Skins[3].activeSelf);
		Assert.Same(g.Sound.BuyUpgrade, g.Sound.SFXSource.played.Last());
		Assert.Equal(150, g.Money.CurrentMoney);
	}

	[Fact]
	public void Themes_WrapPastTheLastTheme_HeldWhileOnFire()
	{
		PlayerPrefs.SetInt("LM_CurrentLevel", 4);
		var g = LoadGame();
		Host.Step();
		Assert.Equal(g.Themes[1].BackgroundColor, g.Cam.backgroundColor);
		Assert.Same(g.Themes[1].GroundMaterial, g.Ground.sharedMaterial);

		g.Levels.SetFire(true);
		g.Levels.ApplyTheme(5);
		Assert.Equal(g.Fire.BackgroundColor, g.Cam.backgroundColor);
		g.Levels.StartLevel(5);
		Assert.Equal(g.Themes[2].BackgroundColor, g.Cam.backgroundColor);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void OfflineReward_SecondsSinceLastCollectionKeptInPrefsAcrossLoads()
	{
		Action build = () => Add<OfflineReward>("OfflineReward");
		Host.LoadScene(build);
		Assert.InRange(OfflineReward.Instance.SecondsSinceLastCollection, 0, 1);
		PlayerPrefs.SetInt("Offline_LastChangeTime", PlayerPrefs.GetInt("Offline_LastChangeTime") - 120);
		Host.LoadScene(build);
		Assert.InRange(OfflineReward.Instance.SecondsSinceLastCollection, 120, 121);
		OfflineReward.Instance.CollectReward();
		Assert.InRange(OfflineReward.Instance.SecondsSinceLastCollection, 0, 1);
	}

	[Fact]
	public void FollowGameObject_LimitXOneWaySmoothStopAndStart()
	{
		Transform target = null;
		var f = new FollowGameObject[3];
		Host.LoadScene(() =>
		{
			target = Add<Transform>("Player");
			for (int i = 0; i < 3; i++)
			{
				f[i] = Add<FollowGameObject>("Follower" + i);
				f[i].Target = target;
				f[i].X = true;
				f[i].Y = i > 0;
			}
			f[0].LimitX = true;
			f[0].LimitXFactor = 0.5f;
			f[1].OneWay_Y = true;
			f[2].SmoothMove = true;
			f[2].SmoothFollowMaxSpeed = 6;
		});
		Host.Step();
		target.position = new Vector3(4, 3, 0);
		Host.Step();
		Assert.Equal(new Vector3(2, 0, 0), f[0].transform.position);
		Assert.Equal(new Vector3(4, 3, 0), f[1].transform.position);
		Assert.Equal(0.1f, f[2].transform.position.magnitude, 0.001f);

		target.position = new Vector3(0, -5, 0);
		Host.Step();
		Assert.Equal(new Vector3(0, 3, 0), f[1].transform.position);
		f[1].StopFollow();
		target.position = new Vector3(7, 7, 0);
		Host.Step();
		Assert.Equal(new Vector3(0, 3, 0), f[1].transform.position);
		f[1].StartFollow();
		target.position = new Vector3(8, 9, 0);
		Host.Step();
		Assert.Equal(new Vector3(1, 5, 0), f[1].transform.position);
		Host.Run(3f);
		Assert.Equal(target.position, f[2].transform.position);
	}

	[Fact]
	public void LoopingAnimations_RotationPausesAndResumes_ScaleStopsResetsAndReplays_MoveOnceStops()
	{
		LT_Rotation rotation = null;
		LT_Scale scale = null;
		LT_Move move = null;
		Host.LoadScene(() =>
		{
			rotation = Add<LT_Rotation>("Rotation");
			rotation.Rotation = new Vector3(0, 0, 90); rotation.Duration = 1; rotation.AnimationEase = LeanTweenType.linear;
			scale = Add<LT_Scale>("Scale");
			scale.MaxAmplitude = Vector3.one; scale.AnimationDuration = 1; scale.AnimationEase = LeanTweenType.linear;
			move = Add<LT_Move>("Move");
			move.Repeat = false; move.StartFromCenter = true; move.movementDirectionX = 2; move.AnimationDuration = 1; move.Ease = LeanTweenType.linear;
		});
		Host.Step();
		Assert.Equal(-1f, move.transform.position.x, 0.05f);
		Host.Run(0.5f);
		rotation.Stop();
		float z = rotation.transform.localEulerAngles.z;
		scale.Stop();
		Assert.Equal(Vector3.one, scale.transform.localScale);
		Host.Run(0.5f);
		Assert.Equal(z, rotation.transform.localEulerAngles.z);
		Assert.Equal(Vector3.one, scale.transform.localScale);
		rotation.Resume();
		scale.Play();
		Host.Run(0.25f);
		Assert.Equal(z + 22.5f, rotation.transform.localEulerAngles.z, 3f);
		Assert.Equal(1.25f, scale.transform.localScale.x, 0.05f);
		Host.Run(1f);
		Assert.Equal(1f, move.transform.position.x);
	}
}
