/*
 * Pins down, one at a time, the rules that the Tank.io job tests depend on, using the same
 * TankIOTest helpers and arena. Most facts start a quiet session and set up a single piece by
 * hand, such as a block's flags, a tank's position or a mind's switches. They then either call the
 * rule directly (Hit, Explode, AddScore, Die) or run frames until it happens, and assert on
 * scores, Cash counts and states. The last fact runs Program.Main on scripted console input and
 * reads back what it printed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The rules the Tank.io jobs rest on, in the example's arena.
public class TankIORuleTests : TankIOTest
{
	[Fact]
	public void ScoreObstacle_Hit_ScoresOnlyWhenGiveScoreOnHit_CappedAtHealth_CashOnImpact_DeadIgnored()
	{
		PlayQuiet();
		IOPlayer you = Arena.Players[0], bot = Arena.Players[1];
		ScoreObstacle block = Block(-20, -20, 10);
		block.GiveScoreOnHit = false;
		// With GiveScoreOnHit off, a hit still costs health (10 − 3 = 7 on the second displayer)
		// but scores nothing.
		block.Hit(3, Vector3.forward, block.transform.position, bot);
		Assert.Equal(0, bot.CurrentScore);
		Assert.Equal("7", block.HealthDisplayers[1].text);

		block.GiveScoreOnHit = true;
		block.SpawnCashOnImpact = true;
		// With both flags on, a hit of 2 pays 2 and drops one Cash at the impact.
		block.Hit(2, Vector3.forward, block.transform.position, you);
		Assert.Equal(2, you.CurrentScore);
		Assert.Single(Object.FindObjectsOfType<Cash>());
		block.SpawnedCashOnDeath = 0;
		// Only 5 health is left, so the hit of 9 pays just 5 plus the kill bonus, and bot, the
		// earlier hitter, also gets BonusOnKill.
		block.Hit(9, Vector3.forward, block.transform.position, you);
		Assert.False(block.IsAlive);
		Assert.Equal(2 + 5 + block.BonusOnKill, you.CurrentScore);
		Assert.Equal(block.BonusOnKill, bot.CurrentScore);

		// A hit on a dead block changes no score, so the human stays at the 12 reached so far.
		block.Hit(5, Vector3.forward, block.transform.position, you);
		Assert.Equal(12, you.CurrentScore);
		Assert.Equal(2, Object.FindObjectsOfType<Cash>().Length);
	}

	[Fact]
	public void ScoreObstacle_Explode_PaysEveryHitterOnceTheRestPlusBonus_OrSpawnsCashByLevel()
	{
		PlayQuiet();
		// Hits of 4, 6 and 6 leave 14 of 30 health. Exploding the paying block gives each hitter
		// the rest plus the bonus once, 14 + 5, so player 3 gets 19 once even though it hit twice.
		ScoreObstacle paying = Block(-20, -20, 30), cashing = Block(20, -20, 30, 2);
		paying.SpawnedCashOnDeath = 0;
		foreach (ScoreObstacle b in new[] { paying, cashing })
		{
			b.Hit(4, Vector3.forward, b.transform.position, Arena.Players[2]);
			b.Hit(6, Vector3.forward, b.transform.position, Arena.Players[3]);
			b.Hit(6, Vector3.forward, b.transform.position, Arena.Players[3]);
			b.Explode();
		}
		// The second block, the level-2 one, pays only its hits: 4 to player 2 and 12 to player 3,
		// and 3 Cash are found.
		Assert.Equal(4 + (14 + 5) + 4, Arena.Players[2].CurrentScore);
		Assert.Equal(12 + (14 + 5) + 12, Arena.Players[3].CurrentScore);
		Assert.Equal(3, Object.FindObjectsOfType<Cash>().Length);
	}

	[Fact]
	public void ScoreObstacle_FallenOffWithoutATankTouch_PaysItsHittersNotAPusher()
	{
		PlayQuiet();
		// At x = 40 the block starts off the ground and falls. With no tank touch, it pays its one
		// hitter 5 + the remaining 15 + the bonus, and the human gets nothing.
		ScoreObstacle block = Block(40, 0, 20);
		block.SpawnedCashOnDeath = 0;
		block.Hit(5, Vector3.forward, block.transform.position, Arena.Players[1]);
		Assert.True(RunUntil(() => !block.IsAlive, 15));
		Assert.Equal(5 + 15 + block.BonusOnKill, Arena.Players[1].CurrentScore);
		Assert.Equal(0, Arena.Players[0].CurrentScore);
	}

	[Fact]
	public void IOPlayer_AddScore_OnlyInGame_BotsLevelWithoutAnnouncement()
	{
		Load();
		IOPlayer you = Arena.Players[0], bot = Arena.Players[1];
		// Before StartSession, AddScore must be ignored.
		you.AddScore(10);
		Assert.Equal(0, you.CurrentScore);
		Arena.Game.StartSession();
		Host.Step(1);
		// A bot reaching 31 levels up just as the human does, but no banner is raised.
		bot.AddScore(31);
		Assert.Equal(2, bot.ControlledTank.CurrentLevel);
		Assert.False(Arena.Announcements.BannerGO.activeSelf);
	}

	[Fact]
	public void Tank_Missile_CoolsDown_FreezesTheTankWhileFiring()
	{
		PlayQuiet();
		Assert.False(Human.MissileAvailable);
		// The cooldown counts down from 5 s after the session start, so the first missile is not
		// ready until then.
		Assert.Equal(5 - Arena.Game.ElapsedSessionTime, Human.MissileCooldown, 2);

		Host.Run(5.1f);
		Assert.True(Human.MissileAvailable);
		Assert.Equal(0, Human.MissileCooldown);
		// A moving tank that fires must hold still: z is unchanged after 0.45 s, and the tank has
		// gone more than 1 unit after 0.5 s more.
		Human.TargetPosition = Human.transform.position + Vector3.forward * 20;
		Human.Move = true;
		Human.FireMissile();
		Vector3 at = Human.transform.position;
		Host.Run(0.45f);
		Assert.Equal(at.z, Human.transform.position.z, 3);
		Assert.Single(Object.FindObjectsOfType<Missile>());
		Assert.False(Human.MissileAvailable);
		Host.Run(0.5f);
		Assert.True(Human.transform.position.z > at.z + 1);
	}

	[Fact]
	public void Missile_ExplodesABlock_DestroysAPropWithTenGold_MissilesDestroyEachOther()
	{
		PlayQuiet();
		// The 5.1 s run ends the human's first cooldown so that FireMissile launches.
		Host.Run(5.1f);
		ScoreObstacle block = Block(0, 0, 20);
		block.SpawnedCashOnDeath = 0;
		Human.FireMissile();
		Assert.True(RunUntil(() => !block.IsAlive, 2));
		Assert.Empty(Object.FindObjectsOfType<Missile>());

		Tank bot = Arena.Tanks[1];
		Prop crate = Arena.Props[0];
		// The bot is placed at (18, 8). Its missile must destroy crate Props[0], deactivating it
		// and leaving 10 Cash behind.
		Place(bot, 18, 8);
		bot.FireMissile();
		Assert.True(RunUntil(() => crate.Destroyed, 2));
		Assert.False(crate.gameObject.activeSelf);
		Assert.Equal(10, Object.FindObjectsOfType<Cash>().Length);
		Assert.True(Arena.Feedback.ExplosionParticles.isPlaying);

		Tank facing = Arena.Tanks[3];
		// Tanks[3] at (0, 16) faces −z toward the human. After a fresh cooldown both fire, and the
		// test expects the two missiles to cancel out with both tanks alive.
		Place(facing, 0, 16, 180);
		Host.Run(5.1f);
		facing.FireMissile();
		Human.FireMissile();
		Host.Run(2);
		Assert.True(Human.IsAlive);
		Assert.True(facing.IsAlive);
		Assert.Empty(Object.FindObjectsOfType<Missile>());
	}

	[Fact]
	public void Tank_Death_RespawnsAliveAfterRespawnDelayOnlyWhenRespawnOnDeath()
	{
		PlayQuiet();
		Arena.Game.RespawnOnDeath = true;
		Tank bot = Arena.Tanks[1], other = Arena.Tanks[2];
		// A dead tank becomes kinematic. After 3.1 s with RespawnOnDeath, it must be back alive at
		// x, z = (0, 0).
		bot.Die();
		Assert.True(bot.R.isKinematic);
		Host.Run(3.1f);
		Assert.True(bot.IsAlive);
		Assert.True(bot.Pilot.IsAlive);
		Assert.True(bot.TankModelGO.activeSelf);
		Assert.False(bot.Tomb.activeSelf);
		Assert.False(bot.R.isKinematic);
		Assert.Equal(Vector2.zero, new Vector2(bot.transform.position.x, bot.transform.position.z));
		// After respawning, the tank must drive and collect gold as normal, and its label and
		// leaderboard row must be reset.
		Place(bot, 20, -20);
		bot.TargetPosition = new Vector3(20, 0, 0);
		bot.Move = true;
		Arena.Obstacles.SpawnGoldPart(bot.transform.position + new Vector3(0, 1, 2), Vector3.zero);
		Host.Run(0.5f);
		Assert.True(bot.transform.position.z > -18);
		Assert.Equal(1, bot.Pilot.CurrentScore);
		Assert.Equal(Vector3.one, bot.InfoDisplayer3D.transform.localScale);
		Assert.DoesNotContain(Arena.Leaderboard.PlayerScoreDisplayers, r => r.DeadDisplayerGO.activeSelf);
		bot.Die();
		Assert.False(bot.Pilot.IsAlive);
		Assert.True(bot.Tomb.activeSelf);

		// With respawning off, the tank's model stays hidden after the same delay.
		Arena.Game.RespawnOnDeath = false;
		other.Die();
		Host.Run(3.1f);
		Assert.False(other.TankModelGO.activeSelf);
	}

	[Fact]
	public void Gunfire_PushesATankOnlyFromAHigherLevel_WearsDownAProp()
	{
		PlayQuiet();
		Tank bot = Arena.Tanks[3];
		Host.Run(1);
		// Tanks[3] stays at z = 16 under the level-1 human's fire. Once the human reaches level 2,
		// the same fire pushes it past 16.5.
		Assert.Equal(16, bot.transform.position.z, 2);
		Arena.Players[0].AddScore(31);
		Host.Run(1);
		Assert.True(bot.transform.position.z > 16.5f);

		Prop crate = Arena.Props[1];
		// The crate is moved into the line of fire at the origin. It must first lose health below
		// 20 while staying active, then be destroyed, with the explosion placed where it stood.
		crate.transform.position = new Vector3(0, 1, 0);
		Assert.True(RunUntil(() => crate.HealthPoints < 20, 2));
		Assert.True(crate.gameObject.activeSelf);
		Assert.True(RunUntil(() => crate.Destroyed, 4));
		Assert.False(crate.gameObject.activeSelf);
		Assert.Equal(crate.transform.position, Arena.Feedback.ExplosionParticles.transform.position);
	}

	[Fact]
	public void Session_DeathsAnnounceTheRemaining_TheLastAliveEndsIt()
	{
		PlayQuiet();
		// The human scores 5 first. Each death announces how many players are left, and the third
		// death leaves the human alone, which ends the session as TIME_UP.
		Arena.Players[0].AddScore(5);
		Arena.Tanks[1].Die();
		Assert.Equal("3 players remaining!", Banner);
		Arena.Tanks[2].Die();
		Assert.Equal("2 players remaining!", Banner);
		Assert.True(Arena.Game.InGame);
		Arena.Tanks[3].Die();
		Assert.Equal(UIPanelName.IO_SESSION_END, Shown());
		Assert.Equal(IOGameState.TIME_UP, Arena.Game.CurrentGameState);
		Assert.All(Arena.Minds, m => Assert.Equal(AI_MindState.NEUTRAL, m.CurrentMindState));
		var rows = Arena.Leaderboard.ResultDisplayers;
		// The survivor, the human, heads the results and is not marked dead, while every other row
		// is.
		Assert.Equal("You", rows[0].PlayerNameDisplayer.text);
		Assert.False(rows[0].DeadDisplayerGO.activeSelf);
		Assert.All(rows.Skip(1), r => Assert.True(r.DeadDisplayerGO.activeSelf));
	}

	[Fact]
	public void AI_GoesForGoldInSight_EngagesAnEnemyInRangeAndFiresAMissile()
	{
		PlayQuiet();
		AI_Mind ai = Arena.Minds[0];
		ai.enabled = true;
		ai.AttackEnemies = false;
		Host.Step(1);
		for (int i = 0; i < 3; i++)
			Arena.Obstacles.SpawnGoldPart(new Vector3(12 + i * 0.5f, 0.5f, 12), Vector3.zero);
		Host.Step(1);
		Assert.Equal(AI_MindState.MOVE_TO_GOLD, ai.CurrentMindState);
		Assert.Same(Arena.Map.GetNearestNode(new Vector3(12, 1.5f, 16)).transform, ai.CurrentTarget);
		Assert.True(RunUntil(() => ai.SelfIOPlayer.CurrentScore == 3, 4));

		Host.Run(5);
		ai.AttackEnemies = true;
		// With Tanks[2] moved far off, Tanks[3] at z = 16 is the enemy for the mind's tank at (0,
		// 7). The final 53 is the 3 gold plus 50 for the missile kill.
		Place(Arena.Tanks[2], -25, -25);
		Place(ai.ControlledTank, 0, 7);
		Host.Step(2);
		Assert.Equal(AI_MindState.SHOOT_ENEMY, ai.CurrentMindState);
		Assert.Same(Arena.Tanks[3], ai.EnemyTarget);
		Assert.True(RunUntil(() => !Arena.Tanks[3].IsAlive, 3));
		Assert.Equal(53, ai.SelfIOPlayer.CurrentScore);
	}

	[Fact]
	public void ControlZones_TwoStepMovesOnlyPastTheRatio_CutDunkZoneSteersTheSame()
	{
		PlayQuiet();
		// In two-step mode a 100 px drag must not move the tank, while 150 px must.
		Arena.Control.TWO_STEP_JOYSTICK = true;
		PointerEventData e = FingerDown();
		Assert.False(Human.Move);
		Drag(e, new Vector2(0, 100), 0.1f);
		Assert.False(Human.Move);
		Drag(e, new Vector2(0, 150), 0.1f);
		Assert.True(Human.Move);
		Release(e);
		Assert.False(Human.Move);

		// CutDunkControlZone must turn a 200 px drag to the right into a target 200 units along
		// world +x from the tank, and stop the tank on pointer up.
		var cut = Arena.Control.gameObject.AddComponent<CutDunkControlZone>();
		cut.MaxPixelAmplitude = new Vector2(200, 200);
		e.position = e.pressPosition;
		cut.OnPointerDown(e);
		cut.OnBeginDrag(e);
		e.position = e.pressPosition + new Vector2(200, 0);
		cut.OnDrag(e);
		Assert.True(Human.Move);
		Assert.Equal(Human.transform.position + new Vector3(200, 0, 0), Human.TargetPosition);
		cut.OnPointerUp(e);
		Assert.False(Human.Move);
	}

	[Fact]
	public void Start_PlaysTheCommandsThenTheSessionToItsWinner_WithoutPlayNoSession()
	{
		// With "play" in the input, the output must name an end panel and then a winner. With
		// empty input, no session is played and no winner is printed.
		Assert.Matches("Session over: IO_(SESSION_END|DEAD)(.|\n)*Winner: ", RunStart("play\ndrag 0 200\nwait 1\nstate\n"));
		string none = RunStart("");
		Assert.Contains("No session was played", none);
		Assert.DoesNotContain("Winner", none);
	}

	static string RunStart(string input)
	{
		System.IO.TextWriter console = System.Console.Out;
		var output = new System.IO.StringWriter();
		System.Console.SetIn(new System.IO.StringReader(input));
		System.Console.SetOut(output);
		Assert.Equal(0, Program.Main());
		System.Console.SetOut(console);
		return output.ToString();
	}
}
