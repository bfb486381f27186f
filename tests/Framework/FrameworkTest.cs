using System;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

// The framework's game scene as the studio's Unity scene holds it, and the game loop's events as a listener hears them.
public abstract class FrameworkTest : HostTest, IDisposable
{
	protected int Started, Ended, Score;

	protected FrameworkTest()
	{
		// a new run of the program: the scripts' static state starts fresh
		RewardedButton.collectedDuringThisGame = false;
		MonetizationManager.rewardedButtons.Clear();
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

	protected static T Add<T>(string name, Component parent = null) where T : Component
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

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
		g.GM.StartSession();
		g.GM.GameOver();
		Watch(g.LotteryAd, "boostreward");
	}

	protected class Game
	{
		public UIController UI; public GameManager GM; public MonetizationManager Ads; public MoneyManager Money; public Text Cash;
		public Camera Cam; public LevelManager Levels; public LevelTheme[] Themes = new LevelTheme[3]; public LevelTheme Fire, DebugTheme;
		public SpriteRenderer Gradient, GroundGradient; public MeshRenderer Ground;
		public LotteryManager Lottery; public LotteryReward[] Rewards = new LotteryReward[3]; public GameObject Wheel, SpinAgainSlot;
		public GameOverRewardedButton Revive; public LevelSuccessRewardedButton Triple; public StartRewardedButton Bonus;
		public LimitedCashRewardedButton Offer; public LotterySpinAgainRewardedButton SpinAgain; public GameOverLotteryRewardedButton LotteryAd;
		public UpgradeManager Upgrades; public OfflineRewardedButton OfflineAd; public GameObject OfflinePanel; public Text OfflineText;
		public CustomizationManager Shop; public CI_SwitchGameObject[] Items = new CI_SwitchGameObject[4]; public GameObject[] Skins = new GameObject[4];
		public SoundManager Sound; public Text Progress;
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
			g.Ads = Add<MonetizationManager>("Monetization");
			g.Ads.ActivateAds = true;
			g.Ads.TenjinApiKey = "TENJIN";
			g.Ads.UnityAds_PlacementIntestitial = "video";
			g.Ads.UnityAds_PlacementRewarded = "rewardedVideo";
			g.GM = Add<GameManager>("GameManager");
			g.UI = Add<UIController>("Canvas");
			var panel = new Transform[10];
			foreach (UIPanelName n in Enum.GetValues(typeof(UIPanelName)))
			{
				UIPanel p = Add<UIPanel>(n.ToString(), g.UI);
				p.PanelName = n;
				panel[(int)n] = p.transform;
			}

			g.Money = Add<MoneyManager>("Money", g.UI);
			g.Money.CurrentCashDisplayer = g.Cash = Add<Text>("Cash", g.Money);
			g.Money.AddCashValueDisplayer = Add<Text>("AddedCash", g.Money);
			g.Money.CashTickAudioSource = Add<AudioSource>("Tick", g.Money);
			g.Money.CashTickAudioSource.clip = AudioClip.Create("tick", 4410, 1, 44100, false);
			Upgrade pinCash = Add<Upgrade>("PinCash"), offline = Add<Upgrade>("OfflineEarnings");
			offline.BaseCost = 200;

			g.Bonus = Add<StartRewardedButton>("StartBonus", panel[(int)UIPanelName.TITLE_SCREEN]);
			g.Bonus.startRewardText = Add<Text>("Reward", g.Bonus);
			g.Bonus.pinCashUpgrade = pinCash;
			g.Bonus.offlineUpgrade = offline;
			g.Revive = Add<GameOverRewardedButton>("Revive", panel[(int)UIPanelName.ASK_REVIVE]);
			g.LotteryAd = Add<GameOverLotteryRewardedButton>("LotteryAd", panel[(int)UIPanelName.GAME_OVER]);
			g.LotteryAd.wheelIcon = new GameObject("WheelIcon");
			g.LotteryAd.wheelIcon.transform.SetParent(g.LotteryAd.transform, false);
			g.Triple = Add<LevelSuccessRewardedButton>("TripleCash", panel[(int)UIPanelName.LEVEL_SUCCESS]);
			g.Triple.tripleRewardText = Add<Text>("Reward", g.Triple);
			g.Offer = Add<LimitedCashRewardedButton>("Offer", panel[(int)UIPanelName.OFFER_CASH]);
			g.Offer.limitedRewardText = Add<Text>("Reward", g.Offer);
			g.Offer.CashReward = 100;

			g.Lottery = panel[(int)UIPanelName.LOTTERY].gameObject.AddComponent<LotteryManager>();
			g.Lottery.maxSpinsPossible = 2;
			g.Lottery.spinButton = new GameObject("Spin");
			g.Lottery.continueButton = new GameObject("Continue");
			g.SpinAgainSlot = g.Lottery.spinAgainButton = Add<Transform>("SpinAgainSlot", g.Lottery).gameObject;
			g.SpinAgain = Add<LotterySpinAgainRewardedButton>("SpinAgain", g.SpinAgainSlot.transform);
			g.Lottery.collectRewardParticles = Add<ParticleSystem>("Confetti", g.Lottery);
			var confetti = g.Lottery.collectRewardParticles.main;
			confetti.playOnAwake = false;
			g.Wheel = g.Lottery.prizeWheel = Add<Transform>("Wheel", g.Lottery).gameObject;
			for (int i = 0; i < 3; i++)
			{
				LotteryReward r = g.Rewards[i] = i == 0 ? Add<LotteryRewardMoney>("Money", g.Wheel.transform) : Add<LotteryReward>("Prize" + i, g.Wheel.transform);
				r.rewardValue = 10 * i;
				r.rewardRarity = i == 0 ? 1 : 0;
				r.rewardWheelPart = Add<Image>("Part", r);
				r.rewardImage = Add<Image>("Icon", r);
				r.rewardPivot = new GameObject("Pivot");
				r.rewardPivot.transform.SetParent(r.transform, false);
				r.rewardText = Add<Text>("Value", r);
				g.Lottery.currentLotteryRewards.Add(r);
				g.Lottery.LotteryRewardsRarityOrder.Add(r);
			}
			((LotteryRewardMoney)g.Rewards[0]).pinCashUpgrade = pinCash;
			((LotteryRewardMoney)g.Rewards[0]).offlineUpgrade = offline;

			g.Upgrades = Add<UpgradeManager>("Upgrades");
			g.Upgrades.OfflineCashPerMinute = 10;
			g.OfflinePanel = g.Upgrades.OfflineRewardPanel = Add<Transform>("OfflinePanel", g.UI).gameObject;
			g.OfflineText = g.Upgrades.OfflineRewardText = Add<Text>("Earned", g.OfflinePanel.transform);
			g.OfflineAd = Add<OfflineRewardedButton>("DoubleIt", g.OfflinePanel.transform);
			Add<OfflineManager>("Offline");
			g.Sound = Add<SoundManager>("Sound");
			g.Sound.SFXSource = g.Sound.gameObject.AddComponent<AudioSource>();
			g.Sound.BuyUpgrade = AudioClip.Create("buy", 100, 1, 1000, false);
			g.Sound.FailedUpgrade = AudioClip.Create("fail", 100, 1, 1000, false);
			g.Sound.ClickSound = AudioClip.Create("click", 100, 1, 1000, false);

			g.Levels = Add<LevelManager>("Levels");
			g.Levels.BackgroundGradient = g.Gradient = Add<SpriteRenderer>("Gradient");
			g.Levels.Grounds = new System.Collections.Generic.List<MeshRenderer> { (g.Ground = Add<MeshRenderer>("Ground")) };
			g.Levels.GroundGradients.Add(g.GroundGradient = Add<SpriteRenderer>("GroundGradient"));
			g.Levels.PinMaterial = Mat("Pin");
			g.Levels.PinStripeMaterial = Mat("PinStripe");
			g.Levels.GroundLineRendererMaterial = Mat("Line");
			for (int i = 0; i < 5; i++)
			{
				LevelTheme t = Add<LevelTheme>("Theme" + i, g.Levels);
				t.BackgroundColor = new Color(0.1f * i, 0, 0);
				t.GradientColor = new Color(0, 0.1f * i, 0);
				t.FogColor = new Color(0, 0, 0.1f * i);
				t.GroundGradientsColor = new Color(0.1f * i, 0.1f * i, 0);
				t.GroundMaterial = Mat("Ground" + i);
				t.PinColor = new Texture2D(i + 1, 1);
				t.PinStripeColor = new Texture2D(1, i + 1);
				t.GroundLineRendererTexture = new Texture2D(i + 1, i + 1);
				if (i < 3) g.Levels.AvailableThemes.Add(g.Themes[i] = t);
			}
			g.Levels.FireTheme = g.Fire = g.Levels.transform.GetChild(3).GetComponent<LevelTheme>();
			g.Levels.DEBUG_Theme = g.DebugTheme = g.Levels.transform.GetChild(4).GetComponent<LevelTheme>();
			Add<ProgressFaker>("ProgressFaker");
			g.Progress = Add<FakeProgressDisplayer>("Progress", panel[(int)UIPanelName.LEVEL_SUCCESS]).GetComponent<Text>();

			g.Shop = Add<CustomizationManager>("Shop", g.UI);
			g.Shop.shopRedDot = new GameObject("RedDot");
			CustomizationGroup skins = Add<CustomizationGroup>("Skins", g.Shop);
			skins.UniqueGroupID = "Skins";
			g.Shop.AvailableGroups.Add(skins);
			for (int i = 0; i < 4; i++)
			{
				CI_SwitchGameObject item = g.Items[i] = Add<CI_SwitchGameObject>("Item" + i, skins);
				item.gameObject.AddComponent<Image>();
				item.PriceDisplayer = Add<Text>("Price", item);
				item.EquippedGO = new GameObject("Equipped");
				item.EquippedGO.transform.SetParent(item.transform, false);
				item.TargetGameObject = g.Skins[i] = new GameObject("Skin" + i);
				item.PriceOrLevel = new[] { 0, 100, 1000, 3 }[i];
				item.UnlockByLevel = i == 3;
				skins.AvailableItems.Add(item);
			}
			setup?.Invoke(g);
		});
		return G;
	}
}
