/*
 * Shared base for the framework tests. It builds the whole framework scene in code, tallies the
 * GameManager's static game-loop events and offers helpers that act as the player would. The
 * constructor resets the scripts' static state and subscribes to those events, and Dispose
 * unsubscribes. LoadGame hands a build delegate to Host.LoadScene and sets G inside it, so every
 * load, including a reload the game triggers itself, refreshes G with the new scene's objects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using static UIPanelName;

// The framework's game scene as the studio's Unity scene holds it, and the game loop's events as a listener hears them.
public abstract class FrameworkTest : HostTest, IDisposable
{
	/// <summary>
	/// Started and Ended count OnGameStarted and OnGameEnded calls; Score keeps the last value
	/// OnScoreUpdate passed.
	/// </summary>
	protected int Started, Ended, Score;

	protected FrameworkTest()
	{
		// a new run of the program: the scripts' static state starts fresh
		RewardedButton.collectedDuringThisGame = false;
		// rewardedButtons is static, so buttons from an earlier test's scene would otherwise stay
		// in it.
		MonetizationManager.rewardedButtons.Clear();
		// The events are static, so each test instance subscribes its own handlers, and Dispose
		// takes them off again so earlier instances stop counting.
		GameManager.OnGameStarted += OnStarted;
		GameManager.OnGameEnded += OnEnded;
		GameManager.OnScoreUpdate += OnScore;
	}

	void OnStarted() => Started++;
	void OnEnded() => Ended++;
	void OnScore(int n) => Score = n;

	public void Dispose()
	{
		GameManager.OnGameStarted -= OnStarted;
		GameManager.OnGameEnded -= OnEnded;
		GameManager.OnScoreUpdate -= OnScore;
	}

	/// <summary>
	/// Makes a GameObject, optionally under parent without keeping world position, and returns its
	/// T. Every GameObject already has a Transform, so GetComponent finds that one and AddComponent
	/// runs only for other types.
	/// </summary>
	protected static T Add<T>(string name, Component parent = null) where T : Component
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	protected static GameObject Obj(string name, Component parent = null) => Add<Transform>(name, parent).gameObject;

	protected static Material Mat(string name) => new Material(Shader.Find(name)) { name = name };

	// The player watches the ad a rewarded button offers (to the end or not), as its button's OnClick does.
	protected static void Watch(RewardedButton button, string placement, bool toEnd = true)
	{
		RewardBasedVideoAd.TestLoad(toEnd);
		Host.Step();
		button.ShowRewardedVideo(placement);
		Host.Step();
	}

	// Into the lottery through the game-over wheel offer, as the player gets there.
	protected static void OpenLottery(Game g)
	{
		// GameOver runs before Watch loads a video, so no revive is offered and the game goes
		// straight to GAME_OVER, the panel holding the wheel offer.
		g.GM.StartSession();
		g.GM.GameOver();
		Watch(g.LotteryAd, "boostreward");
	}

	protected class Game
	{
		public UIController UI; public GameManager GM; public MonetizationManager Ads; public MoneyManager Money; public Text Cash, OfflineText, Progress;
		public Camera Cam; public LevelManager Levels; public LevelTheme[] Themes = new LevelTheme[3]; public LevelTheme Fire;
		public SpriteRenderer Gradient, GroundGradient; public MeshRenderer Ground; public SoundManager Sound;
		public LotteryManager Lottery; public LotteryReward[] Rewards = new LotteryReward[3]; public GameObject Wheel, SpinAgainSlot, OfflinePanel;
		public GameOverRewardedButton Revive; public LevelSuccessRewardedButton Triple; public StartRewardedButton Bonus; public OfflineRewardedButton OfflineAd;
		public LimitedCashRewardedButton Offer; public LotterySpinAgainRewardedButton SpinAgain; public GameOverLotteryRewardedButton LotteryAd;
		public CustomizationManager Shop; public CI_SwitchGameObject[] Items = new CI_SwitchGameObject[4]; public GameObject[] Skins = new GameObject[4];
		/// <summary>
		/// A panel counts as shown when its own GameObject is active, whatever its parents are.
		/// </summary>
		public bool Shown(UIPanelName n) => UI.GetPanel(n).gameObject.activeSelf;
	}

	// The framework scene: UI panels, game loop, ads, money, levels and themes, lottery, offline earnings, shop.
	protected Game G;

	protected Game LoadGame(Action<Game> setup = null)
	{
		Host.LoadScene(() =>
		{
			Game g = G = new Game();
			g.Cam = Add<Camera>("Main Camera");
			g.Cam.tag = "MainCamera";
			// Ads are on, with a Tenjin key and the Unity Ads placement names the tests check as
			// "video" and "rewardedVideo".
			g.Ads = Add<MonetizationManager>("Monetization");
			(g.Ads.ActivateAds, g.Ads.TenjinApiKey, g.Ads.UnityAds_PlacementIntestitial, g.Ads.UnityAds_PlacementRewarded) = (true, "TENJIN", "video", "rewardedVideo");
			g.GM = Add<GameManager>("GameManager");
			g.UI = Add<UIController>("Canvas");
			// One UIPanel for each UIPanelName value, named after it, so P can find a panel under
			// the canvas by name.
			foreach (UIPanelName n in Enum.GetValues(typeof(UIPanelName)))
				Add<UIPanel>(n.ToString(), g.UI).PanelName = n;
			Transform P(UIPanelName n) => g.UI.transform.Find(n.ToString());

			g.Money = Add<MoneyManager>("Money", g.UI);
			(g.Money.CurrentCashDisplayer, g.Money.AddCashValueDisplayer) = (g.Cash = Add<Text>("Cash", g.Money), Add<Text>("AddedCash", g.Money));
			g.Money.CashTickAudioSource = Add<AudioSource>("Tick", g.Money);
			// 4410 samples at 44100 Hz make a 0.1 s tick clip.
			g.Money.CashTickAudioSource.clip = AudioClip.Create("tick", 4410, 1, 44100, false);
			Upgrade pinCash = Add<Upgrade>("PinCash"), offline = Add<Upgrade>("OfflineEarnings");
			offline.BaseCost = 200;

			g.Bonus = Add<StartRewardedButton>("StartBonus", P(TITLE_SCREEN));
			(g.Bonus.startRewardText, g.Bonus.pinCashUpgrade, g.Bonus.offlineUpgrade) = (Add<Text>("Reward", g.Bonus), pinCash, offline);
			g.Revive = Add<GameOverRewardedButton>("Revive", P(ASK_REVIVE));
			g.LotteryAd = Add<GameOverLotteryRewardedButton>("LotteryAd", P(GAME_OVER));
			g.LotteryAd.wheelIcon = Obj("WheelIcon", g.LotteryAd);
			g.Triple = Add<LevelSuccessRewardedButton>("TripleCash", P(LEVEL_SUCCESS));
			g.Triple.tripleRewardText = Add<Text>("Reward", g.Triple);
			g.Offer = Add<LimitedCashRewardedButton>("Offer", P(OFFER_CASH));
			(g.Offer.limitedRewardText, g.Offer.CashReward) = (Add<Text>("Reward", g.Offer), 100);

			// The lottery sits on the LOTTERY panel itself, so showing that panel shows the wheel;
			// maxSpinsPossible 2 allows one spin plus one more from the spin-again ad.
			g.Lottery = P(LOTTERY).gameObject.AddComponent<LotteryManager>();
			(g.Lottery.maxSpinsPossible, g.Lottery.spinButton, g.Lottery.continueButton) = (2, Obj("Spin", g.Lottery), Obj("Continue", g.Lottery));
			g.SpinAgainSlot = g.Lottery.spinAgainButton = Obj("SpinAgainSlot", g.Lottery);
			g.SpinAgain = Add<LotterySpinAgainRewardedButton>("SpinAgain", g.SpinAgainSlot.transform);
			g.Lottery.collectRewardParticles = Add<ParticleSystem>("Confetti", g.Lottery);
			var confetti = g.Lottery.collectRewardParticles.main;
			confetti.playOnAwake = false;
			g.Wheel = g.Lottery.prizeWheel = Obj("Wheel", g.Lottery);
			// Three rewards with rarities 1, 0 and 0, so a plain spin lands on reward 0, the money
			// reward. Each reward goes into both the current list and the rarity order list in the
			// same order.
			for (int i = 0; i < 3; i++)
			{
				LotteryReward r = g.Rewards[i] = i == 0 ? Add<LotteryRewardMoney>("Money", g.Wheel.transform) : Add<LotteryReward>("Prize" + i, g.Wheel.transform);
				(r.rewardValue, r.rewardRarity, r.rewardWheelPart, r.rewardImage) = (10 * i, i == 0 ? 1 : 0, Add<Image>("Part", r), Add<Image>("Icon", r));
				(r.rewardPivot, r.rewardText) = (Obj("Pivot", r), Add<Text>("Value", r));
				g.Lottery.currentLotteryRewards.Add(r);
				g.Lottery.LotteryRewardsRarityOrder.Add(r);
			}
			var money = (LotteryRewardMoney)g.Rewards[0];
			(money.pinCashUpgrade, money.offlineUpgrade) = (pinCash, offline);

			var upgrades = Add<UpgradeManager>("Upgrades");
			// 10 cash per offline minute: 30 minutes away earns 300.
			upgrades.OfflineCashPerMinute = 10;
			g.OfflinePanel = upgrades.OfflineRewardPanel = Obj("OfflinePanel", g.UI);
			g.OfflineText = upgrades.OfflineRewardText = Add<Text>("Earned", g.OfflinePanel.transform);
			g.OfflineAd = Add<OfflineRewardedButton>("DoubleIt", g.OfflinePanel.transform);
			Add<OfflineManager>("Offline");
			g.Sound = Add<SoundManager>("Sound");
			g.Sound.SFXSource = g.Sound.gameObject.AddComponent<AudioSource>();
			(g.Sound.BuyUpgrade, g.Sound.FailedUpgrade) = (AudioClip.Create("buy", 100, 1, 1000, false), AudioClip.Create("fail", 100, 1, 1000, false));

			g.Levels = Add<LevelManager>("Levels");
			g.Levels.BackgroundGradient = g.Gradient = Add<SpriteRenderer>("Gradient");
			g.Levels.Grounds = new System.Collections.Generic.List<MeshRenderer> { (g.Ground = Add<MeshRenderer>("Ground")) };
			g.Levels.GroundGradients.Add(g.GroundGradient = Add<SpriteRenderer>("GroundGradient"));
			(g.Levels.PinMaterial, g.Levels.PinStripeMaterial, g.Levels.GroundLineRendererMaterial) = (Mat("Pin"), Mat("PinStripe"), Mat("Line"));
			// Five themes: 0 to 2 are the level themes, 3 is fire and 4 is the debug slot. Colors
			// step by 0.1·i and textures differ in size, so each theme's values tell it apart.
			for (int i = 0; i < 5; i++)
			{
				LevelTheme t = Add<LevelTheme>("Theme" + i, g.Levels);
				(t.BackgroundColor, t.GradientColor, t.FogColor, t.GroundGradientsColor) = (new Color(0.1f * i, 0, 0), new Color(0, 0.1f * i, 0), new Color(0, 0, 0.1f * i), new Color(0.1f * i, 0.1f * i, 0));
				(t.GroundMaterial, t.PinColor, t.PinStripeColor, t.GroundLineRendererTexture) = (Mat("Ground" + i), new Texture2D(i + 1, 1), new Texture2D(1, i + 1), new Texture2D(i + 1, i + 1));
				if (i < 3) g.Levels.AvailableThemes.Add(g.Themes[i] = t);
				else if (i == 3) g.Levels.FireTheme = g.Fire = t;
				else g.Levels.DEBUG_Theme = t;
			}
			Add<ProgressFaker>("ProgressFaker");
			// The fake progress text sits on the LEVEL_SUCCESS panel.
			g.Progress = Add<FakeProgressDisplayer>("Progress", P(LEVEL_SUCCESS)).GetComponent<Text>();

			g.Shop = Add<CustomizationManager>("Shop", g.UI);
			g.Shop.shopRedDot = Obj("RedDot", g.Shop);
			CustomizationGroup skins = Add<CustomizationGroup>("Skins", g.Shop);
			skins.UniqueGroupID = "Skins";
			g.Shop.AvailableGroups.Add(skins);
			// Four skin items priced 0, 100 and 1000; item 3 is unlocked at level 3 instead. Each
			// item switches its own object in Skins.
			for (int i = 0; i < 4; i++)
			{
				CI_SwitchGameObject item = g.Items[i] = Add<CI_SwitchGameObject>("Item" + i, skins);
				item.gameObject.AddComponent<Image>();
				(item.PriceDisplayer, item.EquippedGO, item.TargetGameObject) = (Add<Text>("Price", item), Obj("Equipped", item), g.Skins[i] = Obj("Skin" + i));
				(item.PriceOrLevel, item.UnlockByLevel) = (new[] { 0, 100, 1000, 3 }[i], i == 3);
				skins.AvailableItems.Add(item);
			}
			// Runs after all wiring, so a test can override any value set above.
			setup?.Invoke(g);
		});
		return G;
	}
}
