/*
 * Checks the edge rules of the same framework scene. These cover when revive is offered, when
 * interstitials may run, money migration and refusals, lottery spin limits and rarity weighting,
 * where the rewarded buttons lead, the Unity Ads switch, shop refusals and level unlocks, theme
 * wrapping and the offline timer. Where a rule depends on inspector values, a test changes them
 * through LoadGame's setup callback. Watch and OpenLottery from the base class reach screens the
 * way a player does.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using GameAnalyticsSDK;
using GoogleMobileAds.Api;
using Xunit;
using static UIPanelName;

public class FrameworkRuleTests : FrameworkTest
{
	[Fact]
	public void GameOver_OffersReviveOnlyInSessionWithReadyAd_DeclinedAdEndsTheGame()
	{
		var g = LoadGame();
		RewardBasedVideoAd.TestLoad(false);
		Host.Step();
		g.GM.GameOver();
		// Outside a session GameOver ends the game at once and fires OnGameEnded.
		Assert.Equal((GameState.GAME_OVER, 1), (g.GM.CurrentGameState, Ended));
		g.GM.StartSession();
		g.GM.GameOver();
		// Inside a session with a video ready it asks for a revive first and holds OnGameEnded
		// back.
		Assert.Equal((GameState.ASK_REVIVE, true, 1), (g.GM.CurrentGameState, g.Shown(ASK_REVIVE), Ended));
		// TestLoad(false) makes the video one that is closed before its end, so the revive is
		// refused: the game ends, Ended goes to 2 and a Closed event follows Displayed.
		g.Revive.ShowRewardedVideo("gameoverreward");
		Host.Step();
		Assert.Equal((GameState.GAME_OVER, true, false, 2), (g.GM.CurrentGameState, g.Shown(GAME_OVER), g.Shown(ASK_REVIVE), Ended));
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
		Assert.Equal((GameState.LEVEL_SUCCESS, true, 1), (g.GM.CurrentGameState, g.Shown(LEVEL_SUCCESS), Ended));
		// Even with an interstitial loaded and the interval passed, none shows in the first
		// session; after Retry's reload, with CurrentSession at 1, one does.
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
		// Only the older int key Key_CurrentCash holds 300, and the loaded money reads it; SoundFX
		// set to 0 silences the count-up tick.
		PlayerPrefs.SetInt("Key_CurrentCash", 300);
		PlayerPrefs.SetInt(UserConfig.Key_SoundFX, 0);
		var g = LoadGame();
		Host.Step();
		Assert.StartsWith("300", g.Cash.text);
		Assert.Equal(300, g.Money.CurrentMoney);

		// Removing more than the balance is refused and leaves 300.
		g.Money.RemoveCash(301);
		Assert.Equal(300, g.Money.CurrentMoney);
		g.Money.RemoveCash(100);
		Assert.Equal((200.0, "-$100", Color.red), (g.Money.CurrentMoney, g.Money.AddCashValueDisplayer.text, g.Money.AddCashValueDisplayer.color));
		// A negative AddCash is ignored as well.
		g.Money.AddCash(-50);
		Assert.Equal(200, g.Money.CurrentMoney);

		Host.Run(1.5f);
		Assert.Empty(g.Money.CashTickAudioSource.played);
	}

	[Fact]
	public void Lottery_SpinAgainUntilTheLimitThenOnlyContinue_PicksByRarity()
	{
		// Rarities become 1, 0 and 3, so reward 1 can never win and reward 2 should win 3 of 4
		// spins.
		var g = LoadGame(s => { s.Rewards[1].rewardRarity = 0; s.Rewards[2].rewardRarity = 3; });
		Host.Step();
		OpenLottery(g);
		g.Lottery.SpinWheel();
		Host.Run(3.1f);
		Assert.Equal((true, true), (g.SpinAgainSlot.activeSelf, g.Lottery.continueButton.activeSelf));
		// With maxSpinsPossible 2, the spin-again ad grants exactly one more spin; after it only
		// Continue remains.
		Watch(g.SpinAgain, "boostreward");
		Assert.Equal((true, false, false), (g.Lottery.spinButton.activeSelf, g.SpinAgainSlot.activeSelf, g.Lottery.continueButton.activeSelf));
		g.Lottery.SpinWheel();
		Host.Run(3.1f);
		Assert.Equal((false, true), (g.SpinAgainSlot.activeSelf, g.Lottery.continueButton.activeSelf));

		var wins = new int[3];
		// The winner is read right after each SpinWheel call without running the wheel; 3/4 of 40
		// is 30, and 22 to 38 allows for chance.
		for (int i = 0; i < 40; i++)
		{
			g.Lottery.SpinWheel();
			wins[Array.IndexOf(g.Rewards, g.Lottery.wonReward)]++;
		}
		Assert.Equal(0, wins[1]);
		Assert.InRange(wins[2], 22, 38);
	}

	[Fact]
	public void RewardedButtons_TripleCashThenBackToStartOrToTheWheel_CashOfferPaidOrClosed()
	{
		PlayerPrefs.SetString("Key_CurrentMoney", "50");
		var g = LoadGame();
		Host.Step();
		g.GM.StartSession();
		g.GM.AddScore(20);
		g.GM.LevelSuccess();
		Watch(g.Triple, "levelsuccessreward");
		// Score 20 tripled is 60, and 50 + 60 = 110; 0.8 s later the scene has reloaded to the
		// start.
		Assert.Equal("<size=150>$</size>60", g.Triple.tripleRewardText.text);
		Assert.Equal(110, g.Money.CurrentMoney);
		Host.Run(0.8f);
		Assert.NotSame(g.GM, GameManager.Instance);

		// The video is loaded but closed early; the 1000 item, which 110 cannot buy, opens the
		// cash offer, which then closes without paying.
		RewardBasedVideoAd.TestLoad(false);
		Host.Step();
		G.Items[2].Action();
		Assert.True(G.Shown(OFFER_CASH));
		G.Offer.ShowRewardedVideo("limitedreward");
		Host.Step();
		Assert.Equal((false, 110.0), (G.Shown(OFFER_CASH), G.Money.CurrentMoney));
		Assert.Equal("Rewarded:Closed:LimitedOfferReward", GameAnalytics.DesignEvents.Last());

		RewardBasedVideoAd.TestLoad(true);
		Host.Step();
		// Watched to the end, the offer pays its CashReward of 100: 110 + 100 = 210.
		G.Items[2].Action();
		G.Offer.ShowRewardedVideo("limitedreward");
		Host.Step();
		Assert.Equal((false, 210.0), (G.Shown(OFFER_CASH), G.Money.CurrentMoney));

		RewardBasedVideoAd.TestLoad(true);
		G.GM.StartSession();
		G.GM.LevelSuccess();
		G.Triple.ShowRewardedVideo("levelsuccessreward");
		// A second video loaded after the triple-cash ad leads on to the lottery, whose win is
		// added to the 210.
		RewardBasedVideoAd.TestLoad(true);
		Host.Step();
		G.Lottery.SpinWheel();
		Host.Run(3.1f);
		int won = G.Rewards[0].rewardValue;
		Assert.Equal((true, "+" + won, 210.0 + won), (G.Shown(LOTTERY), G.Rewards[0].rewardText.text, G.Money.CurrentMoney));
		Assert.Contains(won, new[] { 75, 150, 225 });
	}

	[Fact]
	public void Rewarded_TappedWithNoAdLoadedOrWithAdsOff_TimeRunsOnAndNothingThrows()
	{
		var g = LoadGame();
		Host.Step();
		g.Bonus.ShowRewardedVideo("startreward");
		// Tapping with no video loaded must not pause time.
		Assert.Equal(1f, Time.timeScale);

		Host.Reset();
		// Reloaded with ads switched off, a tap pays nothing and leaves the game-over state as it
		// was.
		g = LoadGame(s => s.Ads.ActivateAds = false);
		Host.Step();
		g.GM.StartSession();
		g.GM.GameOver();
		g.Bonus.ShowRewardedVideo("startreward");
		Assert.Equal((GameState.GAME_OVER, 1f, 0.0), (g.GM.CurrentGameState, Time.timeScale, g.Money.CurrentMoney));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void UnityAds_WhenOverridden_RewardedPaysAndInterstitialWaitsForFrequency()
	{
		var g = LoadGame(s => s.Ads.OverrideWithUnityAds = true);
		Host.Run(1.1f);
		// Under Unity Ads the button appears only once the ad is ready and another second has run.
		Assert.False(g.Bonus.gameObject.activeSelf);
		Advertisement.TestLoad(true);
		Host.Run(1f);
		Assert.True(g.Bonus.gameObject.activeSelf);
		g.Bonus.ShowRewardedVideo("startreward");
		Assert.Equal(("rewardedVideo", 75.0, 1f), (Advertisement.LastPlacementShown, g.Money.CurrentMoney, Time.timeScale));

		Advertisement.TestLoad(true);
		g.Ads.ShowInterstitial();
		// Inside the interval no interstitial plays, so the last placement is still the rewarded
		// one.
		Assert.Equal("rewardedVideo", Advertisement.LastPlacementShown);
		Host.Run(30.1f);
		g.Ads.ShowInterstitial();
		// After 30.1 s the interstitial placement "video" plays.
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
		// Item 2 costs 1000 and item 3 needs level 3; neither is within reach with 150 at level 1.
		CustomItem costly = g.Items[2], byLevel = g.Items[3];
		float x = costly.transform.localPosition.x;
		costly.Action();
		// A refused buy turns the price red, plays the fail sound and shakes the item; 0.5 s later
		// it is back in place with a black price and no money spent.
		Assert.Equal(Color.red, costly.PriceDisplayer.color);
		Assert.Same(g.Sound.FailedUpgrade, g.Sound.SFXSource.played.Last());
		Assert.False(g.Shown(OFFER_CASH));
		Host.Step(2);
		Assert.NotEqual(x, costly.transform.localPosition.x);
		Host.Run(0.5f);
		Assert.Equal((x, Color.black, 150.0, false), (costly.transform.localPosition.x, costly.PriceDisplayer.color, g.Money.CurrentMoney, g.Skins[2].activeSelf));

		RewardBasedVideoAd.TestLoad(true);
		Host.Step();
		// The cash offer comes only for a priced item with a video loaded; the level-locked item
		// just turns red.
		byLevel.Action();
		Assert.Equal(Color.red, byLevel.PriceDisplayer.color);
		Assert.False(g.Shown(OFFER_CASH));
		costly.Action();
		Assert.True(g.Shown(OFFER_CASH));

		// Two level-ups from 1 reach level 3, which unlocks item 3 without spending.
		g.Levels.LevelUp();
		g.Levels.LevelUp();
		byLevel.Action();
		Assert.Equal((true, true, 150.0), (byLevel.Owned, g.Skins[3].activeSelf, g.Money.CurrentMoney));
		Assert.Same(g.Sound.BuyUpgrade, g.Sound.SFXSource.played.Last());
	}

	[Fact]
	public void Themes_WrapPastTheLastTheme_HeldWhileOnFire()
	{
		PlayerPrefs.SetInt("LM_CurrentLevel", 4);
		var g = LoadGame();
		Host.Step();
		// With three level themes, level 4 wraps to theme 1 (4 mod 3).
		Assert.Equal(g.Themes[1].BackgroundColor, g.Cam.backgroundColor);

		g.Levels.SetFire(true);
		// While on fire ApplyTheme keeps the fire look, but StartLevel(5) shows theme 2 (5 mod 3).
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
		// Moving the stored time back 120 s makes the next load report 120 to 121 s; collecting
		// brings it back to about 0.
		PlayerPrefs.SetInt("Offline_LastChangeTime", PlayerPrefs.GetInt("Offline_LastChangeTime") - 120);
		Host.LoadScene(build);
		Assert.InRange(OfflineReward.Instance.SecondsSinceLastCollection, 120, 121);
		OfflineReward.Instance.CollectReward();
		Assert.InRange(OfflineReward.Instance.SecondsSinceLastCollection, 0, 1);
	}
}
