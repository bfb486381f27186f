/*
 * Drives the basket-shooting game through whole rounds. A scene builder places the ball prefab, a
 * trigger basket, an out-of-bounds floor, the feedback manager and the HUD panels, and each test
 * then swipes the follow control and advances the host clock. The first test follows one round
 * from the queued balls and menu through a scoring shot, the shot timer running out, game over and
 * reset. The second checks the combo multiplier, how it breaks and the saved best score, and the
 * third checks when a continue is offered.
 */
using System.Linq;
using GoogleMobileAds.Api;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BallShotsTests : BallTest
{
	GameManager_STK gm;
	ControlManager_STK_Follow control;
	HUD_Menu_STK menu;
	HUD_GamePlay_STK play;
	HUDRetry_STK retry;
	HUDGameOver_STK over;
	GameObject basket;

	/// <summary>
	/// Adds a HUD element named after its UI type under the HUD root and sets that type on it.
	/// </summary>
	static T Hud<T>(Transform hud, GameData.UI_Types type) where T : HUDElement
	{
		var e = Add<T>(type.ToString(), hud);
		e.UIType = type;
		return e;
	}

	// The shots scene: the ball prefab (mass 5), the basket where a straight half-drag shot comes down, a floor out of bounds, the HUD.
	void Load() => Host.LoadScene(() =>
	{
		var ball = Go("Ball", Prefabs(), default, typeof(Rigidbody), typeof(SphereCollider), typeof(BehaviourBall_STK));
		ball.tag = "BasketBall";
		ball.GetComponent<Rigidbody>().mass = 5;
		ball.GetComponent<SphereCollider>().radius = 0.2f;
		// Two child objects serve as the ball's combo visuals; the combo test expects the second
		// one to be lit once the combo has built up.
		for (int i = 0; i < 2; i++) ball.GetComponent<BehaviourBall_STK>().ComboVisuals.Add(Go("Combo" + i, ball.transform));
		// The basket is a 0.6 x 0.2 x 0.6 trigger at (0, 0.5, 1.5), which is where the straight
		// Shoot lands.
		basket = Go("Basket", null, new Vector3(0, 0.5f, 1.5f), typeof(BoxCollider), typeof(BehaviourTarget_STK));
		basket.GetComponent<BoxCollider>().isTrigger = true;
		basket.GetComponent<BoxCollider>().size = new Vector3(0.6f, 0.2f, 0.6f);
		Go("Floor", null, new Vector3(0, -5, 0), typeof(BoxCollider), typeof(OutOfBounds_STK)).GetComponent<BoxCollider>().size = new Vector3(100, 1, 100);
		Add<MonetizationManager>("Monetization").ActivateAds = true;
		var feedback = Add<FeedbackManager>("Feedback");
		feedback.TMPFeedback = Add<TextMeshPro>("Text", feedback.transform);
		feedback.TMPFeedback.gameObject.SetActive(false);
		feedback.flashImage = Go("Flash", null, default, typeof(RectTransform), typeof(Image)).GetComponent<RectTransform>();
		var hud = Add<HUDManager_STK>("HUD").transform;
		menu = Hud<HUD_Menu_STK>(hud, GameData.UI_Types.Menu);
		menu.TutoFinger = Go("Finger", menu.transform);
		menu.HighScoreText = Add<Text>("Best", menu.transform);
		Hud<HUDElement>(hud, GameData.UI_Types.Star);
		play = Hud<HUD_GamePlay_STK>(hud, GameData.UI_Types.GamePlay);
		play.ScoreText = Add<Text>("Score", play.transform);
		retry = Hud<HUDRetry_STK>(hud, GameData.UI_Types.Retry);
		retry.TimerText = Add<Text>("Countdown", retry.transform);
		over = Hud<HUDGameOver_STK>(hud, GameData.UI_Types.GameOver);
		over.ScoreText = Add<Text>("Score", over.transform);
		over.HighScoreText = Add<Text>("Best", over.transform);
		control = Add<ControlManager_STK_Follow>("Control");
		gm = Add<GameManager_STK>("GameManager");
		gm.ball = ball;
		gm.panier = basket;
		gm.separationBall = 1.5f;
		// This entry is the word the combo test expects in the basket's floating text, as
		// "GREAT\n+8".
		gm.feedbackTexts.Add("GREAT");
	});

	// A pull of 250 px (ratio 0.5) straight at the basket; dx aims aside (and misses).
	void Shoot(float dx = 0) => Swipe(control, 540, 400, 540 + dx, 150);

	[Fact]
	public void B1_BasketballShots_QueueAimShootScoreTimeOutReset()
	{
		// Best is preset to 3, so the later score of 1 must leave both the saved and the shown
		// best at 3.
		PlayerPrefs.SetInt("HighScore", 3);
		Load();
		Host.Step();
		// Four balls are queued, and their x positions step back by separationBall (1.5) from the
		// front ball at 0.
		Assert.Equal(new[] { 0f, -1.5f, -3f, -4.5f }, gm.listBall.Select(b => b.transform.position.x));
		Assert.True(menu.gameObject.activeSelf && !play.gameObject.activeSelf);
		Assert.Equal("BEST 3", menu.HighScoreText.text);
		GameObject first = gm.listBall[0];
		// While the menu shows, the front ball turns, so its z angle leaves 0; the press below
		// stops that tween.
		Host.Step(5);
		Assert.NotEqual(0f, first.transform.eulerAngles.z);

		Press(control, 540, 400);
		Assert.True(gm.gameOn && play.gameObject.activeSelf && !menu.gameObject.activeSelf);
		Assert.False(LeanTween.isTweening(first));
		Move(control, 540, 150);
		Lift(control, 540, 150);
		Host.Step();
		// The expected z velocity is 24.5 * 5 / 13 / 5, about 1.885, for a 250 px straight pull.
		Assert.Equal(24.5 * 5 / 13 / 5, first.GetComponent<Rigidbody>().velocity.z, 3);
		GameObject next = gm.listBall[0];
		Shoot();
		// A second shot fired at once does not advance the queue: the same ball stays at the
		// front.
		Assert.Same(next, gm.listBall[0]);

		// After 1.1 s the next ball has slid to x = 0 and the first goal has scored 1.
		Host.Run(1.1f);
		Assert.Equal(0f, next.transform.position.x, 3);
		Assert.Equal("1", play.ScoreText.text);
		Host.Run(2);
		// The shot ball is destroyed within the next 2 s, and Unity's overloaded == treats it as
		// null.
		Assert.True(first == null);

		// No further shot is made. Without the ad marked ready (compare the continue test), the
		// shot timer's end goes straight to game over.
		Host.Run(3);
		Assert.True(over.gameObject.activeSelf && !play.gameObject.activeSelf && !retry.gameObject.activeSelf);
		Assert.Equal("1", over.ScoreText.text);
		Assert.Equal("BEST 3", over.HighScoreText.text);
		Assert.Equal(3, PlayerPrefs.GetInt("HighScore"));

		// ResetGame returns to the menu with the tutorial finger, clears the score and restarts
		// the front ball's tween.
		gm.ResetGame();
		Assert.True(menu.gameObject.activeSelf && menu.TutoFinger.activeSelf && !gm.gameOn);
		Assert.Equal("0", play.ScoreText.text);
		Assert.True(LeanTween.isTweening(gm.listBall[0]));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void Combos_MultiplyUpToCap_SlowGoalBreaks_TimerShortens_BestSaved_ResetClearsCombo()
	{
		Load();
		Host.Step();
		// Each goal comes 1.1 s after the last, fast enough to keep the combo: points go 1, 2, 8,
		// 8 (totals 1, 3, 11, 19), and the shot timer drops by 0.1 from the third goal on. Select
		// is lazy, so the ToArray on the next line is what actually fires the shots.
		var scores = Enumerable.Range(0, 4).Select(_ => { Shoot(); Host.Run(1.1f); return play.ScoreText.text + "/" + gm.currentTimerShoot.ToString("0.0"); });
		Assert.Equal(new[] { "1/5.0", "3/5.0", "11/4.9", "19/4.8" }, scores.ToArray());
		Assert.Contains(basket.GetComponentsInChildren<TextMeshPro>(true), t => t.text == "GREAT\n+8");
		Assert.True(gm.listBall[0].GetComponent<BehaviourBall_STK>().ComboVisuals[1].activeSelf);

		// The extra second makes the fifth goal slow: it adds only 1, and comboLevel falls back to
		// 0.
		Host.Run(1);
		Shoot();
		Host.Run(1.1f);
		Assert.Equal("20", play.ScoreText.text);
		Assert.Equal(0, gm.comboLevel);
		Assert.Contains(basket.GetComponentsInChildren<TextMeshPro>(true), t => t.text == "+1");
		// One quick goal adds 2 (22 in all); then 7 s without a shot ends the game, and 22 is
		// saved and shown as best in the menu.
		Shoot();
		Host.Run(7);
		Assert.Equal("22", over.ScoreText.text);
		Assert.Equal(22, PlayerPrefs.GetInt("HighScore"));
		Assert.Equal("BEST 22", menu.HighScoreText.text);

		// After reset, two quick goals give 1 + 2 = 3, so the old combo does not carry over.
		gm.ResetGame();
		Shoot();
		Host.Run(1.1f);
		Shoot();
		Host.Run(1.1f);
		Assert.Equal("3", play.ScoreText.text);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void Continue_OfferedOnceARoundWithAReadyAd_CountdownOrTimerEndsTheGame()
	{
		Load();
		Host.Step();
		// Makes the rewarded video count as loaded, the case in which a continue is offered.
		RewardBasedVideoAd.TestLoad(true);
		// A 500 px sideways pull misses the basket, so the 5 s shot timer runs out.
		Shoot(500);
		Host.Run(5.5f);
		Assert.True(retry.gameObject.activeSelf);
		Assert.Equal("5", retry.TimerText.text);
		// Leaving the countdown unanswered ends the game.
		Host.Run(5);
		Assert.True(over.gameObject.activeSelf);

		gm.ResetGame();
		Shoot(500);
		Host.Run(5.5f);
		Assert.True(retry.gameObject.activeSelf);
		// Continue brings play back, but the next miss goes straight to game over, so the offer
		// comes only once per round.
		gm.Continue();
		Assert.True(play.gameObject.activeSelf);
		Shoot(500);
		Host.Run(5.5f);
		Assert.True(over.gameObject.activeSelf && !retry.gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}
}
