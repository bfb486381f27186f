/*
 * Drives the Tank.io arena through whole game jobs and checks what shows up on screen, with frames
 * advanced through Host. TankIOTest loads the scene built by Arena.Build and gives the tests a
 * player's hands. PlayQuiet starts a session with the AI minds off and no blocks. Block and Place
 * set up pieces. FingerDown, Drag and Release feed one PointerEventData to the control zone in the
 * order an event system would. Each TankIOJobTests fact then runs frames with Host.Step or
 * Host.Run and asserts on the panels, banners, scores, tanks and leaderboard rows that result.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The Tank.io arena of the example (Arena.Build), loaded as the scene; helpers shared by the Tank.io tests.
public abstract class TankIOTest : HostTest
{
	/// <summary>
	/// Tanks[0] is the tank the control zone steers and Players[0] scores for; T11 shows this
	/// player's leaderboard name as "You".
	/// </summary>
	protected static Tank Human => Arena.Tanks[0];

	protected static void Load()
	{
		Host.LoadScene(Arena.Build);
		// One step after loading lets the new scene's start-up code run before a test reads it, so
		// the title panel is already the one shown.
		Host.Step(1);
	}

	// A session with no blocks and the AI minds switched off, so that only the test's own moves count.
	protected static void PlayQuiet()
	{
		Load();
		// This is set before StartSession, so the session's opening spawn makes no blocks and
		// tests see only the blocks that Block makes; with the default, T1 counts 8.
		Arena.Obstacles.SpawnedBlockOnStart = 0;
		foreach (AI_Mind m in Arena.Minds)
		{
			m.enabled = false;
			// Each bot gets a target one unit ahead of where it stands. Later tests rely on bots
			// staying at their spawn spots, for example Tanks[3] at z = 16.
			m.ControlledTank.TargetPosition = m.ControlledTank.transform.position + Vector3.forward;
		}
		// The session starts only after the blocks and minds are set, so the start sees the quiet
		// setup.
		Arena.Game.StartSession();
		Host.Step(1);
	}

	/// <summary>
	/// Single throws unless exactly one panel is active, so every use of Shown also checks that
	/// panels never overlap.
	/// </summary>
	protected static UIPanelName Shown() => Arena.UI.Panels.Single(p => p.gameObject.activeSelf).PanelName;
	protected static string Banner => Arena.Announcements.BannerText.text;

	// A block as ObstacleManager makes one, placed where the test needs it.
	protected static ScoreObstacle Block(float x, float z, int health, int level = 0)
	{
		// The block is a copy of the obstacle manager's model, switched on explicitly so that it
		// takes part whatever the model's own active state is.
		ScoreObstacle b = Object.Instantiate(Arena.Obstacles.ModelObstacle);
		b.gameObject.SetActive(true);
		b.transform.position = new Vector3(x, 1, z);
		// Init is what fills HealthDisplayers, and tests parse that text back as the block's
		// current health.
		b.Init(level, health, Color.white, 2);
		return b;
	}

	protected static void Place(Tank t, float x, float z, float yaw = 0)
	{
		t.transform.position = new Vector3(x, 0.5f, z);
		t.transform.rotation = Quaternion.Euler(0, yaw, 0);
		// The turret's rotation is set separately from the hull's so that both face yaw at once.
		// The target one unit along the new forward keeps the tank's steering aimed the same way.
		t.GunTurretGO.transform.rotation = t.transform.rotation;
		t.TargetPosition = t.transform.position + t.transform.forward;
	}

	protected static PointerEventData FingerDown()
	{
		// Both the position and the press position are (540, 600), so the offsets later given to
		// Drag are measured from this press point.
		var e = new PointerEventData(null) { position = new Vector2(540, 600), pressPosition = new Vector2(540, 600) };
		Arena.Control.OnPointerDown(e);
		// The order is Down, then BeginDrag, as an event system sends them; Release sends the
		// matching EndDrag and then Up.
		Arena.Control.OnBeginDrag(e);
		return e;
	}

	// The finger moved to press position + d (one OnDrag, as the event system sends on a move), then held still.
	protected static void Drag(PointerEventData e, Vector2 d, float seconds)
	{
		// The position is set from pressPosition, not from the last position, so successive calls
		// replace the offset rather than add to it. In ControlZones, (0, 100) and then (0, 150)
		// leave the finger 150 px up.
		e.position = e.pressPosition + d;
		Arena.Control.OnDrag(e);
		// The held time becomes whole frames at 60 a second, rounded up: 1.5 s gives 90 steps and
		// 0.1 s gives 6.
		Host.Step(Mathf.CeilToInt(seconds * 60));
	}

	protected static void Release(PointerEventData e)
	{
		Arena.Control.OnEndDrag(e);
		Arena.Control.OnPointerUp(e);
	}

	protected static bool RunUntil(System.Func<bool> done, float seconds)
	{
		// The condition is checked before each frame, and the loop stops early once it holds. The
		// limit is seconds × 60 frames, so 3 s allows at most 180 steps.
		for (int i = 0; i < seconds * 60 && !done(); i++) Host.Step(1);
		// This final check covers the last allowed frame being the one that made the condition
		// true.
		return done();
	}
}

public class TankIOJobTests : TankIOTest
{
	[Fact]
	public void T1_Session_TitleThenTimedGameplayThenResults_EscapeReloads()
	{
		Load();
		Assert.Equal(UIPanelName.TITLE_SCREEN, Shown());
		// AttackEnemies is off while the minds stay on, so the session can run its full 60 s
		// rather than end early on deaths.
		foreach (AI_Mind m in Arena.Minds) m.AttackEnemies = false;
		Arena.Game.StartSession();
		Host.Step(1);
		Assert.Equal(UIPanelName.GAMEPLAY, Shown());
		// Right after the start the timer reads 60.0s. The next checks read it again after 30 s,
		// together with the 30-seconds banner.
		Assert.Equal("60.0s", Arena.Timer.TimeDisplayer.text);
		Assert.All(Arena.Tanks, t => Assert.True(t.GunProjectileSystem.isPlaying));
		Assert.All(Arena.Minds, m => Assert.NotEqual(AI_MindState.NEUTRAL, m.CurrentMindState));
		Assert.Equal(8, Object.FindObjectsOfType<ScoreObstacle>().Length);

		Host.Run(30);
		Assert.Equal("30 Seconds Left!", Banner);
		Assert.Equal("30.0s", Arena.Timer.TimeDisplayer.text);
		// 20.1 s more puts elapsed time just past 50 s, that is under 10 s left, and the test
		// expects the timer text to have turned red by then.
		Host.Run(20.1f);
		Assert.Equal("10 Seconds Left!", Banner);
		Assert.Equal(Color.red, Arena.Timer.TimeDisplayer.color);
		// Another 10 s passes the 60 s limit: time-up stops every gun and shows the session-end
		// panel.
		Host.Run(10);
		Assert.Equal(UIPanelName.IO_SESSION_END, Shown());
		Assert.Equal(IOGameState.TIME_UP, Arena.Game.CurrentGameState);
		Assert.All(Arena.Tanks, t => Assert.False(t.GunProjectileSystem.isPlaying));
		// Result rows must follow descending score: row i holds the score, rank i + 1 and name of
		// the i-th best player.
		var best = Arena.Players.OrderByDescending(p => p.CurrentScore).ToList();
		Assert.True(best[0].CurrentScore > 0);
		for (int i = 0; i < 3; i++)
		{
			IOLeaderboardItem row = Arena.Leaderboard.ResultDisplayers[i];
			Assert.Equal(best[i].CurrentScore.ToString(), row.ScoreDisplayer.text);
			Assert.Equal((i + 1).ToString(), row.RankDisplayer.text);
			Assert.Equal(best[i].PlayerName, row.PlayerNameDisplayer.text);
		}

		IOGameManager old = Arena.Game;
		// Escape must reload the scene. The reload shows as a new IOGameManager instance, and two
		// steps let both the reload and the new scene's start-up happen.
		Host.Press(KeyCode.Escape);
		Host.Step(2);
		Assert.NotSame(old, Arena.Game);
		Assert.Equal(UIPanelName.TITLE_SCREEN, Shown());
		// Host.Exceptions collects errors thrown during frames, and the whole session must run
		// without any.
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void T2_Steering_DragTurnsTheTankWithTheCameraYawAndDrives_ReleaseStops()
	{
		PlayQuiet();
		// With a camera yaw of 90, screen-up maps to world +x, so dragging straight up must drive
		// the tank along +x.
		Arena.MainCamera.transform.rotation = Quaternion.Euler(50, 90, 0);
		Host.Step(1);
		Vector3 start = Human.transform.position;
		// This is the world point under (540, 800) at depth 10, which is the press point (540,
		// 600) moved by the coming (0, 200) drag. The finger marker must end within 0.2 of it.
		Vector3 fingerAt = Arena.MainCamera.ScreenToWorldPoint(new Vector3(540, 800, 10));
		PointerEventData e = FingerDown();
		Drag(e, new Vector2(0, 200), 1.5f);
		Assert.True(Vector3.Dot(Human.transform.forward, Vector3.right) > 0.99f);
		Assert.Equal(0f, Human.transform.forward.y, 3); // turned level, not pitched toward the turret's height
		Assert.True(Human.transform.position.x - start.x > 3);
		Assert.InRange(Human.transform.position.z, start.z - 1, start.z + 1);
		Assert.True(Arena.Control.UI_Joystick.gameObject.activeSelf);
		// The drag is 200 px but the joystick head sits only 75 px up, so the test expects the
		// head's offset to be capped.
		Assert.Equal(new Vector2(0, 75), Arena.Control.UI_JoystickHead.anchoredPosition);
		Assert.True(Arena.Finger.Visual.activeSelf);
		Assert.True(Vector3.Distance(fingerAt, Arena.Finger.transform.position) < 0.2f);

		Release(e);
		// The position is read right after release. One second later x must still match to two
		// decimals, which shows that release stops the drive at once.
		Vector3 stopped = Human.transform.position;
		Host.Run(1);
		Assert.Equal(stopped.x, Human.transform.position.x, 2);
		Assert.False(Arena.Control.UI_Joystick.gameObject.activeSelf);
		Assert.False(Arena.Finger.Visual.activeSelf);
	}

	[Fact]
	public void T3_ShootingBlocks_HitsScoreLowerHealthAndRecolour_ZeroExplodesIntoCash()
	{
		PlayQuiet();
		ScoreObstacle block = Block(0, 0, 10);
		IOPlayer you = Arena.Players[0];
		Assert.True(RunUntil(() => you.CurrentScore > 0, 3));
		// Each point scored is one point of damage to this block, so its health is 10 minus the
		// score so far: a score of 3, for example, leaves "7".
		int health = 10 - you.CurrentScore;
		Assert.Equal(health.ToString(), block.HealthDisplayers[0].text);
		// The colour must be recomputed from level 0 and the lowered health, not kept from Init.
		Assert.Equal(Arena.Obstacles.GetColorForHealthLevel(0, health), block.ModelGO.GetComponent<MeshRenderer>().material.color);

		Assert.True(RunUntil(() => !block.IsAlive, 5));
		// The score ends at exactly the block's 10 health, and one Cash is left on the ground.
		Assert.Equal(10, you.CurrentScore);
		Assert.Single(Object.FindObjectsOfType<Cash>());
		// The replacement block is queued by name through Invoke, so IsInvoking finds it pending
		// right after the death.
		Assert.True(Arena.Obstacles.IsInvoking("SpawnObstacle"));
		// After 3.1 s the replacement exists and the dead block's model is hidden; the count of 2
		// is the dead block, still active without its model, plus the new one.
		Host.Run(3.1f);
		Assert.False(block.ModelGO.activeSelf);
		Assert.Equal(2, Object.FindObjectsOfType<ScoreObstacle>().Length);
	}

	[Fact]
	public void T4_PushedOff_TheTankThatPushedABlockOffTheGroundScoresItsHealthPlusBonus()
	{
		PlayQuiet();
		// The human stands at x = 24 facing +x (yaw 90), with the block 3.5 units ahead at x =
		// 27.5. The 0.6 s run lets the block settle before the push.
		Place(Human, 24, 0, 90);
		ScoreObstacle block = Block(27.5f, 0, 50);
		Host.Run(0.6f);
		PointerEventData e = FingerDown();
		Drag(e, new Vector2(200, 0), 1.2f);
		Release(e);
		// The block keeps sliding after release, so the test waits up to 15 s for it to fall.
		Assert.True(RunUntil(() => !block.IsAlive, 15));
		// The block is judged to have fallen off by its height, far below the ground.
		Assert.True(block.transform.position.y < -30);
		Assert.True(Human.IsAlive);
		// A block pushed off without any hits pays the pusher its full health of 50 plus
		// BonusOnKill.
		Assert.Equal(50 + block.BonusOnKill, Arena.Players[0].CurrentScore);
	}

	[Fact]
	public void T5_Spawning_BlocksOnMapNodesSizedByHealth_LevelByTime_RandomGold()
	{
		Load();
		// This is set before StartSession, so gold also rains down from the start of the session.
		Arena.Obstacles.SpawnGoldRandomly = true;
		foreach (AI_Mind m in Arena.Minds) m.AttackEnemies = false;
		Arena.Game.StartSession();
		Host.Step(1);
		ScoreObstacle[] blocks = Object.FindObjectsOfType<ScoreObstacle>();
		Assert.Equal(Arena.Obstacles.SpawnedBlockOnStart, blocks.Length);
		int[] health = blocks.Select(b => int.Parse(b.HealthDisplayers[0].text)).ToArray();
		// Level-0 blocks must start with health 5 to 15 and sit within 3 units of a map node.
		Assert.All(health, h => Assert.InRange(h, 5, 15));
		Assert.All(blocks, b => Assert.Equal(0, b.BlockLevel));
		Assert.All(blocks, b => Assert.Contains(Arena.Map.Nodes, n => Vector3.Distance(n.transform.position, b.transform.position) < 3));
		int gold = Object.FindObjectsOfType<Cash>().Length;
		Assert.InRange(gold, 20, 120);
		Host.Run(0.6f);
		for (int i = 0; i < blocks.Length; i++)
			Assert.Equal(Mathf.Lerp(1.5f, 2.5f, (health[i] - 5) / 10f), blocks[i].transform.localScale.x, 3);
		gold = Object.FindObjectsOfType<Cash>().Length;
		Host.Run(1);
		// Random gold keeps arriving during play: 5 to 30 new Cash within one second.
		Assert.InRange(Object.FindObjectsOfType<Cash>().Length - gold, 5, 30);

		Host.Run(10);
		// About 11.6 s into the session a spawn must give a level-1 block with mass 2 and health
		// 10 to 30. Last is taken as the newest block.
		Arena.Obstacles.SpawnObstacle();
		ScoreObstacle later = Object.FindObjectsOfType<ScoreObstacle>().Last();
		Assert.Equal(1, later.BlockLevel);
		Assert.Equal(2, later.R.mass);
		Assert.InRange(int.Parse(later.HealthDisplayers[0].text), 10, 30);
	}

	[Fact]
	public void T6_Gold_VacuumedIntoScoreFeedbackAndBalloon_DroppedCashIsImmuneToItsTank()
	{
		PlayQuiet();
		for (int i = 0; i < 3; i++)
			Arena.Obstacles.SpawnGoldPart(Human.transform.position + new Vector3(i - 1, 1, 2), Vector3.zero);
		Host.Run(0.5f);
		// Each piece is worth one point. The test expects balloon amount 3, balloon scale 1.2 and
		// a floating "+3" text.
		Assert.Equal(3, Arena.Players[0].CurrentScore);
		Assert.Equal(3, Human.CashBalloon.CurrentAmount);
		Assert.Equal(1.2f, Human.CashBalloon.Balloon.transform.localScale.x, 3);
		Assert.Contains(Object.FindObjectsOfType<TextMeshPro>(), t => t.text == "+3");

		// LoseCash drops two pieces and marks each one with the dropping tank as CollectImmunity.
		Human.CashBalloon.LoseCash(2, Human);
		Cash[] dropped = Object.FindObjectsOfType<Cash>();
		Assert.Equal(2, dropped.Length);
		Assert.All(dropped, c => Assert.Same(Human, c.CollectImmunity));
		Assert.Equal(1, Human.CashBalloon.CurrentAmount);
		// The human vacuums but must not take back its own drop, so its score stays at 3.
		// Tanks[1], moved onto the balloon, collects both pieces and scores 2.
		Human.VacuumGold();
		Arena.Tanks[1].transform.position = Human.CashBalloon.transform.position;
		Arena.Tanks[1].VacuumGold();
		Host.Run(0.5f);
		Assert.Equal(3, Arena.Players[0].CurrentScore);
		Assert.Equal(2, Arena.Players[1].CurrentScore);
	}

	[Fact]
	public void T7_LevelUp_PassingAThresholdLevelsTheHumansTank()
	{
		PlayQuiet();
		// A reserve of 15 must double the balloon (scale 2), and levelling up must shrink it back
		// to 1.
		Human.CashBalloon.AddCashToReserve(15);
		Host.Run(0.2f);
		Assert.Equal(2f, Human.CashBalloon.Balloon.transform.localScale.x, 3);
		// Adding 31 must reach level 2 at once, with speed 8 and the LEVEL UP! banner. Size, fire
		// rate, shot speed, balloon and camera are checked after 1.1 s.
		Arena.Players[0].AddScore(31);
		Assert.Equal("LEVEL UP!", Banner);
		Assert.Equal(2, Human.CurrentLevel);
		Assert.Equal(8, Human.MovementSpeed);
		Host.Run(1.1f);
		Assert.Equal(1.66f, Human.transform.localScale.x, 3);
		Assert.Equal(9.5f, Human.GunProjectileSystem.emission.rateOverTimeMultiplier);
		Assert.Equal(27f, Human.GunProjectileSystem.main.startSpeed.constant);
		Assert.Equal(1f, Human.CashBalloon.Balloon.transform.localScale.x, 3);
		// The camera's field of view must have widened to 65 after the human levels up.
		Assert.Equal(65f, Arena.MainCamera.fieldOfView, 3);
		Arena.Players[0].AddScore(1000);
		Assert.Equal(3, Human.CurrentLevel); // one level a score
		for (int i = 0; i < 3; i++) Arena.Players[0].AddScore(1);
		Assert.Equal(5, Human.CurrentLevel); // none past the last threshold
	}

	[Fact]
	public void T8_Missiles_ButtonFillsThenFires_AMissileKillsATank()
	{
		PlayQuiet();
		Host.Run(1);
		// One second into the 5 s cooldown the fill should be about 0.2, hence the 0.15 to 0.25
		// range.
		Assert.InRange(Arena.FireButton.CooldownFill.fillAmount, 0.15f, 0.25f);
		// Pressed before the missile is ready, the button only starts a tween, and a direct
		// FireMissile launches nothing.
		Arena.FireButton.FireMissile();
		Assert.True(LeanTween.isTweening(Arena.FireButton.gameObject));
		Human.FireMissile();
		Host.Run(0.5f);
		Assert.Empty(Object.FindObjectsOfType<Missile>());

		Host.Run(4);
		// After about 5.5 s in all the cooldown has ended: ReadyGO is on and the background is
		// yellow.
		Assert.True(Arena.FireButton.ReadyGO.activeSelf);
		Assert.Equal(Color.yellow, Arena.FireButton.BackgroundImage.color);
		Tank enemy = Arena.Tanks[3];
		Arena.FireButton.FireMissile();
		Assert.True(RunUntil(() => !enemy.IsAlive, 3));
		Assert.False(enemy.Pilot.IsAlive);
		Assert.True(enemy.Tomb.activeSelf);
		Assert.False(enemy.TankModelGO.activeSelf);
		// A missile kill must drop 30 Cash and pay the shooter 50, shown as a "+50" text.
		Assert.Equal(30, Object.FindObjectsOfType<Cash>().Length);
		Assert.Equal(50, Arena.Players[0].CurrentScore);
		Host.Run(0.5f);
		Assert.False(Arena.FireButton.ReadyGO.activeSelf);
		// The fill is the elapsed share of the cooldown, (MissileFrequency − MissileCooldown) /
		// MissileFrequency.
		Assert.Equal((Human.MissileFrequency - Human.MissileCooldown) / Human.MissileFrequency, Arena.FireButton.CooldownFill.fillAmount, 2);
		Assert.Contains(Object.FindObjectsOfType<TextMeshPro>(), t => t.text == "+50");
	}

	[Fact]
	public void T9_DeathsAndTheEnd_TheHumanKilledEndsTheSessionWithKilledBy()
	{
		PlayQuiet();
		Tank killer = Arena.Tanks[1];
		// The killer sits at (0, 5) facing −z (yaw 180), and the 5 s run lets its missile cooldown
		// end before it fires.
		Place(killer, 0, 5, 180);
		Host.Run(5);
		killer.FireMissile();
		Assert.True(RunUntil(() => !Human.IsAlive, 3));
		// HumanKiller must name the killing pilot, and the killed-by text checked later uses that
		// same pilot's name.
		Assert.Same(killer.Pilot, Missile.HumanKiller);
		// The dead panel is not shown at once: it appears between one and two seconds after the
		// death.
		Assert.Equal(UIPanelName.GAMEPLAY, Shown());
		Tank late = Arena.Tanks[2];
		Place(late, 0, -20);
		// A missile fired after the human's death must score nothing for its tank.
		late.FireMissile();
		Host.Run(1);
		Assert.Empty(Object.FindObjectsOfType<Missile>());
		Assert.Equal(0, late.Pilot.CurrentScore);
		Host.Run(1);
		Assert.Equal(UIPanelName.IO_DEAD, Shown());
		Assert.Equal(IOGameState.HUMAN_DEAD, Arena.Game.CurrentGameState);
		Assert.Equal(killer.Pilot.PlayerName + " killed YOU!", Arena.KilledByText.text);
	}

	[Fact]
	public void T10_AI_ExploresThenShootsABlockInRangeThenGoesForItsGold()
	{
		PlayQuiet();
		AI_Mind ai = Arena.Minds[0];
		ai.enabled = true;
		Host.Step(1);
		// Once switched on, the mind starts exploring, and its target is a map node.
		Assert.Equal(AI_MindState.EXPLORING, ai.CurrentMindState);
		Assert.Contains(ai.CurrentTarget.GetComponent<AI_MapNode>(), Arena.Map.Nodes);
		Transform node = ai.CurrentTarget;
		float before = Vector3.Distance(ai.ControlledTank.transform.position, node.position);
		Host.Run(2);
		Assert.Same(node, ai.CurrentTarget);
		// After 2 s the target is still the same node, and the tank is more than 4 units closer to
		// it.
		Assert.True(ai.CurrentDistanceToTarget < before - 4);

		Vector3 p = ai.ControlledTank.transform.position;
		// A block 6 units from the tank along z must pull the mind into SHOOT_BLOCK within two
		// frames.
		ScoreObstacle block = Block(p.x, p.z + 6, 8);
		Host.Step(2);
		Assert.Equal(AI_MindState.SHOOT_BLOCK, ai.CurrentMindState);
		Assert.Same(block, ai.BlockTarget);
		Assert.True(RunUntil(() => !block.IsAlive, 5));
		Host.Run(0.3f);
		// Once the block dies the mind goes for its gold. A score of at least 8 is the block's
		// full health.
		Assert.Equal(AI_MindState.MOVE_TO_GOLD, ai.CurrentMindState);
		Assert.True(ai.SelfIOPlayer.CurrentScore >= 8);
	}

	[Fact]
	public void T11_LeaderboardAndLabels_RankedByScore_CrownAndFirstPlace()
	{
		PlayQuiet();
		Assert.All(Arena.Players.Skip(1), p => Assert.False(string.IsNullOrEmpty(p.PlayerName)));
		Arena.Players[2].AddScore(20);
		Arena.Players[0].AddScore(10);
		Arena.Players[1].AddScore(5);
		// Scores of 10, 5, 20 and 0 for players 0 to 3 give ranks 2, 3, 1 and 4. Rows follow
		// player order, not rank, so row 2 holds the leader.
		Assert.Equal(new[] { 2, 3, 1, 4 }, Arena.Players.Select(p => p.CurrentRank));
		var rows = Arena.Leaderboard.PlayerScoreDisplayers;
		// The rows are kept in the same order as Players, and only three are shown; the fourth
		// stays hidden.
		Assert.Equal(new[] { true, true, true, false }, rows.Select(r => r.gameObject.activeSelf));
		Assert.Equal(new[] { "2", "3", "1" }, rows.Take(3).Select(r => r.RankDisplayer.text));
		Assert.Equal("20", rows[2].ScoreDisplayer.text);
		Assert.Equal(Arena.Players[2].PlayerName, rows[2].PlayerNameDisplayer.text);
		IOLeaderboardItem yours = Arena.Leaderboard.HumanScoreDisplayer;
		Assert.Equal(new[] { "You", "10", "2" }, new[] { yours.PlayerNameDisplayer.text, yours.ScoreDisplayer.text, yours.RankDisplayer.text });

		// Tank labels change with a delay. After 0.6 s the leader's label shows its crown
		// (FirstRankGO).
		Host.Run(0.6f);
		IOInfoDisplayer3D label = Arena.Tanks[2].InfoDisplayer3D;
		Assert.Equal(new[] { Arena.Players[2].PlayerName, "20", "1" }, new[] { label.NameDisplayer.text, label.ScoreDisplayer.text, label.RankDisplayer.text });
		Assert.True(label.FirstRankGO.activeSelf);
		Assert.False(Human.InfoDisplayer3D.FirstRankGO.activeSelf);

		Host.Run(5);
		// Raising the human to 30 passes player 2's 20. The banner and crown move to the human,
		// and the old leader's crown is off within another 0.3 s.
		Arena.Players[0].AddScore(20);
		Host.Run(0.6f);
		Assert.Equal("You're in first place!", Banner);
		Assert.True(Human.InfoDisplayer3D.FirstRankGO.activeSelf);
		Host.Run(0.3f);
		Assert.False(label.FirstRankGO.activeSelf);

		// A dead player's row must swap its rank for the dead marker within one second.
		Arena.Tanks[1].Die();
		Host.Run(1);
		Assert.True(rows[1].DeadDisplayerGO.activeSelf);
		Assert.False(rows[1].RankDisplayer.gameObject.activeSelf);
	}

	[Fact]
	public void T12_ArenaHelpers_SpawnTankBoundsLookAtCameraMeshDisplacer()
	{
		Load();
		Arena.TankManager.SpawnTankForPlayer(Arena.Players[1]);
		// Passing true includes inactive children. Two tanks are found after one spawn, and the
		// spawned tank's turret must sit under it.
		Tank[] models = Arena.TankManager.GetComponentsInChildren<Tank>(true);
		Assert.Equal(2, models.Length);
		Assert.True(models[1].GunTurretGO.transform.IsChildOf(models[1].transform));

		Assert.Equal(new Vector2(1000, 1800), OutOfScreenTrackerManager.Instance.Bounds);

		Transform label = Human.InfoDisplayer3D.transform;
		Vector3 toCamera = (Arena.MainCamera.transform.position - label.position).normalized;
		// The label faces away from the camera, so its forward and the direction to the camera
		// have a dot product of −1.
		Assert.Equal(-1f, Vector3.Dot(label.forward, toCamera), 3);

		MeshDisplacer displacer = Arena.Ground.GetComponent<MeshDisplacer>();
		// Pressing D must displace the ground mesh in place: all vertex heights stay within 0 to
		// 0.5, and at least one falls below 0.49.
		Host.Press(KeyCode.D);
		Host.Step(1);
		Vector3[] vertices = displacer.r.mesh.vertices;
		Assert.Same(displacer.TargetMesh, displacer.r.mesh);
		Assert.All(vertices, v => Assert.InRange(v.y, 0f, 0.5f));
		Assert.Contains(vertices, v => v.y < 0.49f);
	}
}
