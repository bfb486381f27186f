/*
 * Checks the framework's standalone tools: feedback effects, looping tween and motion scripts,
 * follow and layout helpers, debug tools and SDK startup. Each test builds a small scene of its
 * own through Host.LoadScene instead of LoadGame. It captures the objects into locals from inside
 * the build delegate. Values are chosen so the expected results can be worked out by hand; linear
 * eases over one second, for example, give exact halfway values.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Facebook.Unity;
using GameAnalyticsSDK;
using GoogleMobileAds.Api;
using Xunit;

public class FrameworkToolJobTests : FrameworkTest
{
	[Fact]
	public void F10_Feedback_TextsPopRiseAndPopOut_FlashAndShakesReturnToRest()
	{
		FeedbackManager fm = null; CameraFeedback cam = null; Transform hoop = null;
		Host.LoadScene(() =>
		{
			fm = Add<FeedbackManager>("Feedback");
			fm.TMPFeedback = Add<TextMeshPro>("Template", fm);
			fm.TMPFeedback.gameObject.SetActive(false);
			fm.ExplosionParticles = Add<ParticleSystem>("Explosion", fm);
			var main = fm.ExplosionParticles.main;
			main.playOnAwake = false;
			// The flash image starts fully transparent, so any alpha above 0 afterwards comes from
			// Flash.
			fm.flashImage = (RectTransform)new GameObject("Flash", typeof(RectTransform), typeof(Image)).transform;
			fm.flashImage.GetComponent<Image>().color = new Color(1, 1, 1, 0);
			cam = Add<CameraFeedback>("Camera");
			cam.transform.localPosition = new Vector3(0, 5, -10);
			// All three shakes get the same nonzero amplitude so each visibly moves the camera.
			cam.SoftAmplitude = cam.HardAmplitude = cam.RambleAmplitude = new Vector3(0.5f, 0.5f, 0);
			hoop = Add<Transform>("Hoop");
			hoop.position = new Vector3(10, 0, 0);
		});
		Host.Step();

		// The text pops from scale 0 to 1 by about 0.34 s, rises from y 1 to between 3 and 4, and
		// is switched off by 0.94 s.
		fm.Show3DTMPFeedback("GREAT!", new Vector3(0, 1, 0), 0.5f);
		TextMeshPro great = fm.GetComponentsInChildren<TextMeshPro>().Single();
		Assert.Equal(("GREAT!", Vector3.zero), (great.text, great.transform.localScale));
		Host.Run(0.34f);
		Assert.Equal(1f, great.transform.localScale.x, 2);
		Assert.InRange(great.transform.position.y, 3f, 4f);
		Host.Run(0.6f);
		Assert.False(great.gameObject.activeSelf);

		fm.ShowDunk3DTMPFeedback("DUNK!", hoop.position, 0.5f, Color.red, 2f, hoop);
		// The dunk text is made under the hoop, centred on it at local x 0, tinted red and scaled
		// 2.
		TextMeshPro dunk = hoop.GetComponentInChildren<TextMeshPro>();
		Host.Run(0.34f);
		Assert.Equal((Color.red, 2f, 0f), (dunk.color, dunk.transform.localScale.x, dunk.transform.localPosition.x));

		fm.PlayExplosion(new Vector3(1, 2, 3));
		Assert.Equal((new Vector3(1, 2, 3), true), (fm.ExplosionParticles.transform.position, fm.ExplosionParticles.isPlaying));
		fm.Flash();
		// At 0.08 s the flash is past 0.3 alpha; 0.38 s in it is fully clear.
		Host.Run(0.08f);
		Assert.True(fm.flashImage.GetComponent<Image>().color.a > 0.3f);
		Host.Run(0.3f);
		Assert.Equal(0f, fm.flashImage.GetComponent<Image>().color.a);

		var rest = cam.transform.localPosition;
		// Each shake moves the camera within two steps and must bring it back exactly to rest
		// within 1.2 s, before the next one starts.
		foreach (Action shake in new Action[] { cam.ScreenshakeSoft, cam.ScreenshakeHard, cam.ScreenRumble })
		{
			shake();
			Host.Step(2);
			Assert.NotEqual(rest, cam.transform.localPosition);
			Host.Run(1.2f);
			Assert.Equal(rest, cam.transform.localPosition);
		}
	}

	[Fact]
	public void F11_LoopingAnimations_MoveRotateScaleTintBounce_StopResumeReset()
	{
		LT_Move move = null; LT_PingPong pingPong = null; LT_Rotation rotation = null; LT_Scale scale = null; ColorTintFade tint = null;
		MaterialOffset offset = null; RotationScript spin = null; CameraRoller roller = null; BouncePlayer bounce = null; BonusStar star = null;
		var linear = LeanTweenType.linear;
		Host.LoadScene(() =>
		{
			move = Add<LT_Move>("Move");
			(move.MoveLocal, move.movementDirectionX, move.AnimationDuration, move.Ease) = (true, 2, 1, linear);
			pingPong = Add<LT_PingPong>("PingPong");
			(pingPong.movementDirectionY, pingPong.AnimationDuration, pingPong.Ease) = (2, 1, linear);
			rotation = Add<LT_Rotation>("Rotation");
			(rotation.Rotation, rotation.Duration, rotation.AnimationEase) = (new Vector3(0, 0, 90), 1, linear);
			scale = Add<LT_Scale>("Scale");
			(scale.MaxAmplitude, scale.AnimationDuration, scale.AnimationEase) = (Vector3.one, 1, linear);
			tint = Add<ColorTintFade>("Tint");
			tint.ImageColor = tint.gameObject.AddComponent<Image>();
			tint.FadeColors = new Gradient { colorKeys = new[] { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.black, 1) } };
			tint.FadeDuration = 1;
			offset = Add<MaterialOffset>("Water");
			(offset.MaterialToModify, offset.OffsetSpeed) = (Mat("Water"), new Vector2(2, 0));
			spin = Add<RotationScript>("Propeller");
			spin.rotationSpeed = new Vector3(0, 90, 0);
			roller = Add<CameraRoller>("Camera");
			roller.Target = Add<Transform>("Player");
			roller.Target.position = new Vector3(20, 0, 0);
			bounce = Add<BouncePlayer>("Bouncer");
			bounce.BallGO = Add<Transform>("Ball", bounce).gameObject;
			(bounce.BounceLocalHeight, bounce.BounceUpDuration, bounce.UpAirDelay, bounce.BounceDownDuration) = (2, 0.5f, 0.1f, 0.5f);
			(bounce.BounceImpactScale, bounce.BounceImpactDuration) = (new Vector3(1.5f, 0.5f, 1.5f), 0.1f);
			star = Add<BonusStar>("Star");
			star.ModelGO = Add<Transform>("Model", star).gameObject;
		});
		// At 0.5 s every linear one-second loop is halfway: move x 1 of 2, ping-pong y 1 of 2,
		// rotation 45 of 90, scale 1.5 between 1 and 2, tint red 0.5. The offset at 2 per second
		// is at 1, and the spin at 90°/s is at 45°.
		Host.Run(0.5f);
		Assert.Equal(1f, move.transform.localPosition.x, 0.1f);
		Assert.Equal(1f, pingPong.transform.position.y, 0.1f);
		Assert.Equal(45f, rotation.transform.localEulerAngles.z, 5f);
		Assert.Equal(1.5f, scale.transform.localScale.x, 0.1f);
		Assert.Equal(0.5f, tint.ImageColor.color.r, 0.1f);
		Assert.Equal(1f, offset.MaterialToModify.mainTextureOffset.x, 0.1f);
		Assert.Equal(45f, spin.transform.eulerAngles.y, 2f);
		Assert.Equal(10f, roller.transform.localEulerAngles.z, 0.01f);
		// The ball rises 2 units in 0.5 s, so it is at the top.
		Assert.Equal(2f, bounce.BallGO.transform.localPosition.y, 0.15f);
		Assert.Equal(15f, star.ModelGO.transform.eulerAngles.z, 3f);

		// Stop freezes the rotation where it is but puts the scale back to 1.
		rotation.Stop();
		scale.Stop();
		float z = rotation.transform.localEulerAngles.z;
		Host.Run(0.5f);
		Assert.Equal((z, Vector3.one), (rotation.transform.localEulerAngles.z, scale.transform.localScale));
		// Resume carries on from z at 90°/s, 22.5 more in 0.25 s, while Play restarts the scale
		// from 1, giving 1.25.
		rotation.Resume();
		scale.Play();
		Host.Run(0.25f);
		Assert.Equal(z + 22.5f, rotation.transform.localEulerAngles.z, 3f);
		Assert.Equal(1.25f, scale.transform.localScale.x, 0.05f);
		// At 1.25 s move has looped back to its start and is at 0.5 again, while ping-pong has
		// turned and is coming down from 2 to 1.5.
		Assert.Equal(0.5f, move.transform.localPosition.x, 0.1f);
		Assert.Equal(1.5f, pingPong.transform.position.y, 0.1f);
		// At 1.25 s the ball is on the ground in its squash; 0.3 s later the squash is over and
		// the next rise is past 0.5.
		Assert.Equal(0f, bounce.BallGO.transform.localPosition.y, 0.01f);
		Assert.True(bounce.BallGO.transform.localScale.y < 1f);
		Host.Run(0.3f);
		Assert.Equal(1f, bounce.BallGO.transform.localScale.y, 0.01f);
		Assert.True(bounce.BallGO.transform.localPosition.y > 0.5f);
	}

	[Fact]
	public void F12_PlacementHelpers_FollowCompensateClampGridAndSortingLayer()
	{
		Transform target = null, wheel = null; var f = new FollowGameObject[5];
		RotationCompensator label = null; GridLayoutGroup grid = null; SetRendererSortingGroupLayer sorting = null;
		Host.LoadScene(() =>
		{
			target = Add<Transform>("Player");
			for (int i = 0; i < 4; i++)
			{
				// Followers 0 to 3 share one target: 0 follows all axes, 1 only X, 2 and 3 follow
				// X and Y.
				f[i] = Add<FollowGameObject>("Follower" + i);
				(f[i].Target, f[i].X, f[i].Y, f[i].Z) = (target, true, i != 1, i == 0);
			}
			// Follower 0 keeps its start offset (0,5,-10) from the target at the origin, so target
			// (4,3,2) gives (4,8,-8).
			f[0].transform.position = new Vector3(0, 5, -10);
			(f[1].LimitX, f[1].LimitXFactor) = (true, 0.5f);
			// Follower 1 takes half the target's x (4 gives 2); follower 2 follows upward but
			// never down.
			f[2].OneWay_Y = true;
			(f[3].SmoothMove, f[3].SmoothFollowMaxSpeed) = (true, 6);
			var turret = Add<Transform>("Turret");
			// Under a turret turned 90°, the barrel follows the sight in local space and copies
			// its local x of 1 into (1,1,-2).
			turret.Rotate(0, 90, 0);
			f[4] = Add<FollowGameObject>("Barrel", turret);
			(f[4].Target, f[4].X, f[4].Y, f[4].Z, f[4].Follow_Local) = (Add<Transform>("Sight", turret), true, true, true, true);
			f[4].transform.localPosition = new Vector3(0, 1, -2);
			wheel = Add<Transform>("Wheel");
			label = Add<RotationCompensator>("Label", wheel);
			var tools = Add<ScreenTools>("ScreenTools");
			tools.ScreenCanvas = (RectTransform)new GameObject("Screen", typeof(RectTransform)).transform;
			tools.ScreenCanvas.sizeDelta = new Vector2(1080, 1920);
			tools.SafeZoneCanvas = (RectTransform)new GameObject("SafeZone", typeof(RectTransform)).transform;
			tools.SafeZoneCanvas.sizeDelta = new Vector2(1000, 1800);
			grid = new GameObject("Board", typeof(RectTransform), typeof(GridLayoutGroup), typeof(GridCellAutoAdjust)).GetComponent<GridLayoutGroup>();
			((RectTransform)grid.transform).sizeDelta = new Vector2(400, 300);
			grid.spacing = new Vector2(10, 20);
			sorting = Add<SetRendererSortingGroupLayer>("Sign");
			sorting.gameObject.AddComponent<MeshRenderer>();
			sorting.LayerName = "Foreground";
		});
		Host.Step();
		target.position = new Vector3(4, 3, 2);
		wheel.Rotate(0, 90, 0);
		f[4].Target.localPosition = new Vector3(1, 0, 0);
		Host.Step();
		Assert.Equal(new Vector3(1, 1, -2), f[4].transform.localPosition);
		Assert.Equal(new Vector3(4, 8, -8), f[0].transform.position);
		Assert.Equal(new Vector3(2, 0, 0), f[1].transform.position);
		Assert.Equal(new Vector3(4, 3, 0), f[2].transform.position);
		// Smoothing at 6 units per second moves follower 3 by 0.1 in one step, which matches a
		// 1/60 s step; after 3 s it has caught up.
		Assert.Equal(0.1f, f[3].transform.position.magnitude, 0.001f);
		target.position = new Vector3(0, -5, 0);
		Host.Step();
		// The target drops to y -5, so follower 2 keeps y 3 while its x follows to 0.
		Assert.Equal(new Vector3(0, 3, 0), f[2].transform.position);
		f[2].StopFollow();
		target.position = new Vector3(7, 7, 0);
		Host.Step();
		Assert.Equal(new Vector3(0, 3, 0), f[2].transform.position);
		// StartFollow takes a new offset: follower at (0,3) and target at (7,7) give (-7,-4), so
		// target (8,9) leads to (1,5).
		f[2].StartFollow();
		target.position = new Vector3(8, 9, 0);
		Host.Run(3f);
		Assert.Equal(new Vector3(1, 5, 0), f[2].transform.position);
		Assert.Equal(target.position, f[3].transform.position);
		// The label cancels the wheel's 90° turn, so its world rotation stays identity.
		Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, label.transform.rotation), 0.01f);

		// Screen bounds are half of 1080×1920 each way; clamping uses the 1000×1800 safe zone,
		// ±500 and ±900, and leaves z alone.
		Assert.Equal((-540f, 540f, -960f, 960f), (ScreenTools.ScreenMinX, ScreenTools.ScreenMaxX, ScreenTools.ScreenMinY, ScreenTools.ScreenMaxY));
		Assert.Equal(new Vector3(500, -900, 5), ScreenTools.SafeZoneClamp(new Vector3(2000, -2000, 5)));
		Assert.Equal(new Vector3(20, 30, 0), ScreenTools.SafeZoneClamp(new Vector3(20, 30, 0)));
		// The board is filled by 4 cells on each axis: (400 - 3·10)/4 = 92.5 wide and (300 -
		// 3·20)/4 = 60 high.
		Assert.Equal(400f, 4 * grid.cellSize.x + 3 * grid.spacing.x, 3);
		Assert.Equal(300f, 4 * grid.cellSize.y + 3 * grid.spacing.y, 3);
		sorting.SetLayerSortingGroup();
		Assert.Equal("Foreground", sorting.GetComponent<MeshRenderer>().sortingLayerName);
	}

	[Fact]
	public void F13_DeveloperTools_RepeaterPrefsScreenshotSdkMonitorShuffle()
	{
		GameObjectRepeater repeater = null; DEBUG_PlayerPrefs prefs = null; DEBUG_ScreenshotMaker screenshots = null; DEBUG_SDKMonitor monitor = null;
		// Both ad kinds are ready before the scene loads, so the monitor first reports them
		// loaded.
		InterstitialAd.TestLoad();
		RewardBasedVideoAd.TestLoad(true);
		Host.LoadScene(() =>
		{
			repeater = Add<GameObjectRepeater>("Repeater");
			(repeater.Target, repeater.CloneCount, repeater.DistanceBetweenClones) = (Obj("Block", Obj("Row").transform), 3, new Vector3(2, 0, 0));
			repeater.Target.transform.position = new Vector3(1, 0, 0);
			repeater.Target.SetActive(false);
			prefs = Add<DEBUG_PlayerPrefs>("Prefs");
			(prefs.Key, prefs.ValueInt) = ("Level", 7);
			screenshots = Add<DEBUG_ScreenshotMaker>("Screenshots");
			screenshots.screenshotName = "framework";
			monitor = Add<DEBUG_SDKMonitor>("SDKMonitor");
			(monitor.Text_AdmobInterstitialReady, monitor.Text_AdmobRewardedReady) = (Add<Text>("Interstitial", monitor), Add<Text>("Rewarded", monitor));
		});
		Host.Step(2);

		repeater.CloneTarget();
		Transform row = repeater.Target.transform.parent;
		// The row's active children sit at x 1, 3, 5 and 7, 2-unit steps from the target's x 1.
		Assert.Equal(new[] { 1f, 3f, 5f, 7f }, row.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.position.x));

		prefs.SetInt();
		Assert.Equal(7, PlayerPrefs.GetInt("Level"));
		// DeleteAll clears every PlayerPrefs key, Level included.
		prefs.DeleteAll();
		Assert.False(PlayerPrefs.HasKey("Level"));

		screenshots.TakeScreenshot();
		// One screenshot with index 0 in its name lands in the working directory and the counter
		// moves to 1; the file is then deleted.
		string[] shots = Directory.GetFiles(".", "Screenshot_framework_0*.png");
		Assert.Equal((1, 1), (shots.Length, screenshots.currentScreenshot));
		File.Delete(shots[0]);

		Assert.Equal(("Interstitial loaded : True", "Rewarded loaded : True"), (monitor.Text_AdmobInterstitialReady.text, monitor.Text_AdmobRewardedReady.text));
		// Showing each ad uses up the loaded one, so after a step both read as not loaded.
		monitor.ShowInterstitial();
		monitor.ShowRewarded();
		Host.Step();
		Assert.Equal(("Interstitial loaded : False", "Rewarded loaded : False"), (monitor.Text_AdmobInterstitialReady.text, monitor.Text_AdmobRewardedReady.text));

		var list = Enumerable.Range(0, 10).ToList();
		list.Shuffle();
		// The shuffled list keeps every element; it keeps the original order with chance 1/10!,
		// about 1 in 3.6 million.
		Assert.NotEqual(Enumerable.Range(0, 10), list);
		Assert.Equal(Enumerable.Range(0, 10), list.OrderBy(i => i));
	}

	[Fact]
	public void F14_SdkStartup_OneSocialAndMonetizationKeptAcrossLoads()
	{
		Action build = () =>
		{
			Add<SocialManager>("Social");
			var ads = Add<MonetizationManager>("Monetization");
			(ads.ActivateAds, ads.TenjinApiKey) = (true, "TENJIN");
		};
		Host.LoadScene(build);
		Host.Step();
		SocialManager social = SocialManager.Instance;
		MonetizationManager monetization = MonetizationManager.Instance;
		// The first load starts GameAnalytics, Facebook with a single ActivateApp, and Tenjin with
		// the key, with the session counter at 0.
		Assert.Equal((true, true, 1, true, 0), (GameAnalytics.Initialized, FB.IsInitialized, FB.ActivateAppCount, Tenjin.getInstance("TENJIN").Connected, MonetizationManager.CurrentSession));

		// Hiding the game from Facebook pauses time, and showing it again resumes it.
		FB.TestSetGameShown(false);
		Assert.Equal(0f, Time.timeScale);
		FB.TestSetGameShown(true);
		Assert.Equal(1f, Time.timeScale);

		// A second load builds new managers, yet the first ones stay and only one of each remains,
		// while the session counter moves to 1.
		Host.LoadScene(build);
		Host.Step();
		Assert.Same(social, SocialManager.Instance);
		Assert.Same(social, UnityEngine.Object.FindObjectsOfType<SocialManager>().Single());
		Assert.Same(monetization, UnityEngine.Object.FindObjectsOfType<MonetizationManager>().Single());
		Assert.Equal(1, MonetizationManager.CurrentSession);
		Assert.Empty(Host.Exceptions);
	}
}
