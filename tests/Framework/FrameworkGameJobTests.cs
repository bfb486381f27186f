/*
 * Exercises the framework's player-facing jobs end to end on the scene that LoadGame builds: game
 * loop, themes, money, lottery, rewarded and interstitial ads, offline earnings, shop and fake
 * progress. Each test drives that scene through Host steps and timed runs. It then asserts on
 * visible state, PlayerPrefs and GameAnalytics design events. Escape followed by Host.Step(2)
 * works as a scene reload. After it the test reads the rebuilt scene through G, while the local g
 * still points at the objects of the earlier load.
 */
using System;
using System.IO;
using UnityEngine;
using GameAnalyticsSDK;
using GoogleMobileAds.Api;
using Xunit;
using static UIPanelName;

public class FrameworkGameJobTests : FrameworkTest
{
	[Fact]
	public void F1_GameLoop_TitleStartGameOverReviveAndReload()
	{
		var g = LoadGame();
		Host.Step();
		Assert.True(g.Shown(TITLE_SCREEN));
		g.GM.StartSession();
		g.GM.AddScore(3);
		// StartSession fires OnGameStarted once, and AddScore(3) reaches OnScoreUpdate with 3; the
		// test sees both through the Started and Score tallies of the base class.
		Assert.Equal((GameState.IN_GAME, true, false, 1, 3), (g.GM.CurrentGameState, g.Shown(GAMEPLAY), g.Shown(TITLE_SCREEN), Started, Score));

		// A rewarded video watched to the end is made ready before GameOver, so the game asks for
		// a revive instead of ending.
		RewardBasedVideoAd.TestLoad(true);
		Host.Step();
		g.GM.GameOver();
		Assert.Equal(GameState.ASK_REVIVE, g.GM.CurrentGameState);
		Assert.True(g.Revive.gameObject.activeInHierarchy);
		g.Revive.ShowRewardedVideo("gameoverreward");
		Host.Step();
		// A watched revive resumes play without firing OnGameEnded, so Ended is still 0.
		Assert.Equal((GameState.IN_GAME, true, false, 0), (g.GM.CurrentGameState, g.Shown(GAMEPLAY), g.Shown(ASK_REVIVE), Ended));

		// No new video is loaded for this second game over, so it ends the game directly and Ended
		// becomes 1.
		g.GM.GameOver();
		Assert.Equal((GameState.GAME_OVER, true, 1), (g.GM.CurrentGameState, g.Shown(GAME_OVER), Ended));
		Host.Press(KeyCode.Escape);
		Host.Step(2);
		Assert.NotSame(g.GM, GameManager.Instance);
		// The rebuilt scene starts again in MAIN_MENU with the title shown.
		Assert.Equal((GameState.MAIN_MENU, true), (G.GM.CurrentGameState, G.Shown(TITLE_SCREEN)));
		Assert.Empty(Host.Exceptions);
	}

	static void AssertTheme(Game g, LevelTheme t)
	{
		Assert.Equal((t.BackgroundColor, t.GradientColor, t.FogColor, t.GroundGradientsColor),
			(g.Cam.backgroundColor, g.Gradient.color, RenderSettings.fogColor, g.GroundGradient.color));
		Assert.Equal(new object[] { t.GroundMaterial, t.PinColor, t.PinStripeColor, t.GroundLineRendererTexture },
			new object[] { g.Ground.sharedMaterial, g.Levels.PinMaterial.mainTexture, g.Levels.PinStripeMaterial.mainTexture, g.Levels.GroundLineRendererMaterial.mainTexture });
	}

	[Fact]
	public void F2_LevelsAndThemes_LevelRestoredThemeAppliedFireAndDebugTools()
	{
		PlayerPrefs.SetInt("LM_CurrentLevel", 1);
		var g = LoadGame();
		Host.Step();
		// Level 1 with three level themes selects Themes[1].
		AssertTheme(g, g.Themes[1]);
		g.Levels.LevelUp();
		Assert.Equal(2, PlayerPrefs.GetInt("LM_CurrentLevel"));
		g.Levels.SetFire(true);
		AssertTheme(g, g.Fire);
		g.Levels.SetFire(false);
		AssertTheme(g, g.Themes[1]);

		// The theme on screen, not the fire one, is saved into the debug slot; applying it later
		// while on fire brings back that theme's fog and stripe texture.
		g.Levels.DEBUG_SaveToDEBUGTheme();
		g.Levels.SetFire(true);
		g.Levels.ApplyDEBUGTheme();
		Assert.Equal(g.Themes[1].FogColor, RenderSettings.fogColor);
		Assert.Same(g.Themes[1].PinStripeColor, g.Levels.PinStripeMaterial.mainTexture);
	}

	[Fact]
	public void F3_Money_AddedInstantOrCountedUpWithTicks_KeptAcrossLoads()
	{
		var g = LoadGame();
		Host.Step();
		g.Money.AddCash(1500, true);
		// 1500 added at once shows abbreviated as 1.5K.
		Assert.Equal(" <size=100>$</size>1.5K", g.Cash.text);
		g.Money.AddCash(500, false);
		// 500 added with counting first shows "+$500"; half a second in, the displayed amount lies
		// between 1501 and 1999 and tick sounds have played.
		Assert.Equal("+$500", g.Money.AddCashValueDisplayer.text);
		Host.Run(0.5f);
		Assert.InRange(int.Parse(g.Cash.text.Substring("<size=100>$</size>".Length)), 1501, 1999);
		Assert.NotEmpty(g.Money.CashTickAudioSource.played);
		Host.Run(1f);
		Assert.Equal("<size=100>$</size>2.0K", g.Cash.text);

		Host.Press(KeyCode.Escape);
		Host.Step(2);
		// The saved 2000 comes back after reload, and the cash text then starts with the plain
		// number.
		Assert.Equal(2000, G.Money.CurrentMoney);
		Assert.StartsWith("2000", G.Cash.text);
	}

	[Fact]
	public void F4_Lottery_RewardsLaidOutSpinPicksAndPaysMoney()
	{
		var g = LoadGame();
		Host.Step();
		OpenLottery(g);
		Assert.True(g.Shown(LOTTERY));
		for (int i = 0; i < 3; i++)
		{
			// Three rewards split the wheel evenly: reward i is turned 120·i degrees and fills a
			// third of the circle.
			Assert.Equal(120f * i, g.Rewards[i].transform.localEulerAngles.z, 2);
			Assert.Equal(1f / 3, g.Rewards[i].rewardWheelPart.fillAmount, 3);
			Assert.Equal("+" + g.Rewards[i].rewardValue, g.Rewards[i].rewardText.text);
		}
		// Only reward 0 has a rarity above 0, so the spin lands on it; its value is not the 0
		// LoadGame sets but one of 75, 150 or 225.
		int won = g.Rewards[0].rewardValue;
		Assert.Contains(won, new[] { 75, 150, 225 });

		g.Lottery.SpinWheel();
		Assert.False(g.Lottery.spinButton.activeSelf);
		Host.Run(3.1f);
		Assert.Same(g.Rewards[0], g.Lottery.wonReward);
		// Wheel angle plus the winner's pivot angle comes to 0 modulo 360, which puts the won
		// slice at angle 0.
		float pointer = g.Wheel.transform.localEulerAngles.z + g.Rewards[0].rewardPivot.transform.localEulerAngles.z;
		Assert.Equal(0f, Mathf.DeltaAngle(0f, pointer), 1);
		Assert.Equal(won, g.Money.CurrentMoney);
		Assert.True(g.Lottery.continueButton.activeSelf && g.Lottery.collectRewardParticles.isPlaying);
	}

	[Fact]
	public void F5_RewardedAds_ButtonShownOnlyWithAdAndWatchedAdPays()
	{
		var g = LoadGame();
		Host.Step();
		Assert.False(g.Bonus.gameObject.activeSelf);
		RewardBasedVideoAd.TestLoad(true);
		Host.Step();
		Assert.True(g.Bonus.gameObject.activeSelf);
		Assert.Equal("+$75", g.Bonus.startRewardText.text);

		g.Bonus.ShowRewardedVideo("startreward");
		Host.Step();
		// The 75 start bonus is paid, the button hides and time runs at normal speed again.
		Assert.Equal((75.0, false, 1f), (g.Money.CurrentMoney, g.Bonus.gameObject.activeSelf, Time.timeScale));
		Assert.Equal(new[] { "Rewarded:Displayed:StartCashBonus", "Rewarded:Watched:StartCashBonus" }, GameAnalytics.DesignEvents);
	}

	[Fact]
	public void F6_Interstitials_RetriedAfterFailedLoad_ShownAfterFrequency_ReloadedAfterClose()
	{
		var g = LoadGame();
		Host.Step(3);
		Assert.False(g.Ads.AdmobInterstitial.IsLoaded());
		InterstitialAd.TestLoad();
		InterstitialAd.TestLoad();
		Host.Step(2);
		g.Ads.ShowInterstitial();
		// Shown before the interval has passed, the interstitial is skipped and logs nothing.
		Assert.Empty(GameAnalytics.DesignEvents);

		Host.Run(30.1f);
		g.Ads.ShowInterstitial();
		Assert.Equal(new[] { "Interstitial:Displayed" }, GameAnalytics.DesignEvents);
		// After it closes a new one is loaded within two steps, but it still waits another 30.1 s
		// run before it can show.
		Host.Step(2);
		Assert.True(g.Ads.AdmobInterstitial.IsLoaded());
		g.Ads.ShowInterstitial();
		Assert.Single(GameAnalytics.DesignEvents);
		Host.Run(30.1f);
		g.Ads.ShowInterstitial();
		Assert.Equal(2, GameAnalytics.DesignEvents.Count);
	}

	[Fact]
	public void F7_OfflineEarnings_ShownThenPaidDoubleAfterAd_ClockReset()
	{
		// Writes a last-seen time 30 minutes ago into dr.sec as DateTime.ToBinary; at 10 cash per
		// minute from LoadGame that earns +$300, and the watched ad doubles it to 600.
		using (var file = new BinaryWriter(File.Create(Path.Combine(Application.persistentDataPath, "dr.sec"))))
			file.Write(DateTime.Now.AddMinutes(-30).ToBinary());
		var g = LoadGame();
		Host.Step();
		Assert.Equal((true, "+$300", false), (g.OfflinePanel.activeSelf, g.OfflineText.text, g.OfflineAd.gameObject.activeSelf));
		RewardBasedVideoAd.TestLoad(true);
		Host.Step();
		Assert.True(g.OfflineAd.gameObject.activeSelf);

		g.OfflineAd.ShowRewardedVideo("offlinereward");
		Host.Step();
		Assert.Equal((600.0, false), (g.Money.CurrentMoney, g.OfflinePanel.activeSelf));
		Host.Press(KeyCode.Escape);
		Host.Step(2);
		// After the payout and a reload, no offline minutes have passed and the panel stays
		// hidden.
		Assert.Equal((0, false), (OfflineManager.Instance.MinutesSinceLastReward, G.OfflinePanel.activeSelf));
	}

	[Fact]
	public void F8_Shop_FreeFirstItemEquipped_BuyEquipsAndIsKept()
	{
		// 150 covers the 100 item but not the 1000 one.
		PlayerPrefs.SetString("Key_CurrentMoney", "150");
		var g = LoadGame();
		Host.Step();
		Assert.Equal((true, false, true), (g.Skins[0].activeSelf, g.Skins[1].activeSelf, g.Items[0].EquippedGO.activeSelf));
		// Item 3 unlocks by level, so its price text shows the level instead of cash.
		Assert.Equal(("$100", "LVL 3"), (g.Items[1].PriceDisplayer.text, g.Items[3].PriceDisplayer.text));
		Assert.True(g.Shop.shopRedDot.activeSelf);

		g.Items[1].Action();
		// 150 - 100 = 50; buying item 1 equips it, which swaps the active skin and the equipped
		// marker.
		Assert.Equal(50, g.Money.CurrentMoney);
		Assert.Equal((false, true, false, true), (g.Skins[0].activeSelf, g.Skins[1].activeSelf, g.Items[0].EquippedGO.activeSelf, g.Items[1].EquippedGO.activeSelf));
		Assert.False(g.Shop.shopRedDot.activeSelf);

		Host.Press(KeyCode.Escape);
		Host.Step(2);
		Assert.Equal((false, true), (G.Skins[0].activeSelf, G.Skins[1].activeSelf));
		// Equipping the owned free item 0 again spends nothing.
		G.Items[0].Action();
		Assert.Equal((true, false, 50.0), (G.Skins[0].activeSelf, G.Skins[1].activeSelf, G.Money.CurrentMoney));
	}

	[Fact]
	public void F9_FakeProgress_PercentageFromLevel_SameForSameLevel()
	{
		PlayerPrefs.SetInt("LM_CurrentLevel", 10);
		LoadGame();
		var shown = new string[3];
		for (int i = 0; i < 3; i++)
		{
			Host.Step();
			G.GM.StartSession();
			G.GM.LevelSuccess();
			shown[i] = G.Progress.text;
			// Iterations 0 and 1 run at level 10; LevelUp after iteration 1 puts iteration 2 one
			// level higher.
			if (i == 1) G.Levels.LevelUp();
			Host.Press(KeyCode.Escape);
			Host.Step();
		}
		Assert.EndsWith("% of players\ncompleted this level", shown[0]);
		// The first four characters are the percentage, which at level 10 must lie between 87.5
		// and 92.5.
		Assert.InRange(float.Parse(shown[0].Substring(0, 4)), 87.5f, 92.5f);
		Assert.Equal(shown[0], shown[1]);
		Assert.NotEqual(shown[1], shown[2]);
	}
}
