/*
 * Tests the runner variants built on the shared game loop: a dash player changing lanes by touch
 * and arrow key, a flying plane steered by dragging, a ball pushed by a drift drag, and the curve
 * manager's tangent. Body gives each mover a gravity-free rigidbody and sphere collider, Trigger
 * places scoring trigger boxes, and Row builds obstacle rows at z = 100, 110 and so on. The moving
 * tests start a session, advance the clock, and check positions and score.
 */
using System.Linq;
using BansheeGz.BGSpline.Components;
using BansheeGz.BGSpline.Curve;
using UnityEngine;
using Xunit;

public class BallRunnerTests : BallTest
{
	GameManager gm;

	static Rigidbody Body(string name, params System.Type[] types)
	{
		// Prepending twice puts Rigidbody first and SphereCollider second, so both are added
		// before the given behaviours.
		var body = Go(name, null, default, types.Prepend(typeof(SphereCollider)).Prepend(typeof(Rigidbody)).ToArray()).GetComponent<Rigidbody>();
		body.useGravity = false;
		return body;
	}

	static void Trigger(string name, Vector3 pos) => Go(name, null, pos, typeof(BoxCollider)).GetComponent<BoxCollider>().isTrigger = true;

	static T Row<T>(int i, params string[] parts) where T : MonoBehaviour
	{
		var row = Add<T>("Row" + i, null, new Vector3(0, 0, 100 + 10 * i));
		// Each part name becomes a child object stored, by reflection, in the public field of that
		// name.
		foreach (string part in parts) typeof(T).GetField(part).SetValue(row, Go(part, row.transform));
		return row;
	}

	[Fact]
	public void B5_Dash_RunsInSession_TouchesAndArrowsShiftLanes_TriggerScores_EnemyEndsIt()
	{
		DashPlayer player = null;
		DashObstacle[] rows = null;
		Host.LoadScene(() =>
		{
			gm = GameLoop();
			player = Body("Player", typeof(DashPlayer)).GetComponent<DashPlayer>();
			player.MovingSpeed = 10;
			Trigger("Coin", new Vector3(0, 0, 5));
			Go("Enemy", null, new Vector3(4, 0, 30), typeof(BoxCollider)).tag = "Enemy";
			rows = Enumerable.Range(0, 8).Select(i => Row<DashObstacle>(i, "L", "C", "R", "Coin")).ToArray();
		});
		Host.Run(0.5f);
		// Before StartSession the player does not move.
		Assert.Equal(0f, player.transform.position.z);
		var lanes = rows.Select(r => string.Concat(new[] { r.L, r.C, r.R }.Select(g => g.activeSelf ? "1" : "0"))).ToArray();
		// Every row has one or two of its three lanes on, and not every row is the same.
		Assert.All(lanes, l => Assert.InRange(l.Count(c => c == '1'), 1, 2));
		Assert.True(lanes.Distinct().Count() > 1);

		gm.StartSession();
		Host.Run(1);
		// At speed 10 the player reaches z = 10 in 1 s, passing the coin trigger at z = 5 for a
		// score of 1.
		Assert.Equal(10f, player.transform.position.z, 0);
		Assert.Equal(1, gm.CurrentScore);
		// A touch at x = 900 moves the player to the x = 4 lane, the left arrow moves it to -4,
		// and both touches together bring it back to 0.
		Host.Touches(new Vector2(900, 500));
		Host.Run(0.2f);
		Assert.Equal(4f, player.transform.position.x, 3);
		Host.Touches();
		Host.Hold(KeyCode.LeftArrow, true);
		Host.Run(0.2f);
		Assert.Equal(-4f, player.transform.position.x, 3);
		Host.Hold(KeyCode.LeftArrow, false);
		Host.Touches(new Vector2(900, 500), new Vector2(100, 500));
		Host.Run(0.2f);
		Assert.Equal(0f, player.transform.position.x, 3);

		// Holding the right lane runs the player into the enemy at (4, 0, 30), which ends the
		// game; the player then stops moving.
		Host.Touches(new Vector2(900, 500));
		Host.Run(2);
		Assert.Equal(GameState.GAME_OVER, gm.CurrentGameState);
		Assert.True(Shown(UIPanelName.GAME_OVER));
		float z = player.transform.position.z;
		Host.Run(0.5f);
		Assert.Equal(z, player.transform.position.z, 3);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void B5_Fly_DragMovesCockpit_FliesForward_TriggerScores()
	{
		FlyPlayer plane = null;
		DashControlZone zone = null;
		FlyObstacle obstacle = null;
		Host.LoadScene(() =>
		{
			gm = GameLoop();
			MainCamera();
			zone = Add<DashControlZone>("ControlZone");
			zone.MaxPixelAmplitude = new Vector2(200, 200);
			plane = Body("Plane", typeof(FlyPlayer)).GetComponent<FlyPlayer>();
			plane.MovingSpeed = 10;
			plane.CockpitGO = Go("Cockpit", plane.transform);
			Trigger("Ring", new Vector3(0, 0, 5));
			obstacle = Row<FlyObstacle>(0, "obstacleGO");
		});
		Host.Step();
		// The obstacle's child is offset between 0.01 and 3 from its row.
		Assert.InRange(obstacle.obstacleGO.transform.localPosition.magnitude, 0.01f, 3f);
		gm.StartSession();
		Press(zone, 500, 500);
		Move(zone, 600, 500);
		Host.Run(1);
		// A 100 px right drag, against a MaxPixelAmplitude (200, 200) of length √80000 ≈ 282.8,
		// gives an expected cockpit x of -5 × 100 / 282.8 ≈ -1.768.
		Assert.Equal(-5 * 100 / Mathf.Sqrt(200 * 200 * 2), plane.CockpitGO.transform.localPosition.x, 3);
		Assert.Equal(10f, plane.transform.position.z, 0);
		Assert.Equal(1, gm.CurrentScore);
	}

	[Fact]
	public void B5_Drift_DragSteersTheBallWhileHeld()
	{
		DriftControlZone zone = null;
		Rigidbody ball = null;
		Host.LoadScene(() =>
		{
			zone = Add<DriftControlZone>("ControlZone");
			ball = Body("Ball", typeof(PhysicsBallControl));
		});
		Host.Step();
		Press(zone, 500, 500);
		Move(zone, 520, 500, 20, 0);
		Host.Run(0.5f);
		// A 20 px right drag moves the ball about 1 in x over 0.5 s; after the lift it stays there
		// with no x velocity.
		Assert.Equal(1f, ball.transform.position.x, 1);
		Lift(zone, 520, 500);
		Host.Run(0.5f);
		Assert.Equal(1f, ball.transform.position.x, 1);
		Assert.Equal(0f, ball.velocity.x);
	}

	[Fact]
	public void CurveManager_TangentOnTheLastGeneratedCurve()
	{
		CurveManager curves = null;
		Host.LoadScene(() =>
		{
			// The curve prefab is a straight line from z = 0 to z = 10, so its tangent at distance
			// 5 is expected to be forward.
			var curve = Go("Straight", Prefabs(), default, typeof(LineRenderer), typeof(BGCurve), typeof(BGCcVisualizationLineRenderer)).GetComponent<BGCurve>();
			foreach (float z in new[] { 0f, 10f })
				curve.AddPoint(new BGCurvePoint(curve, new Vector3(0, 0, z), BGCurvePoint.ControlTypeEnum.Absent, default, default));
			curves = Add<CurveManager>("Curves");
			curves.AvailableCurves.Add(curve);
		});
		Host.Step();
		Near(Vector3.forward, curves.CalcTangentByDistance(5));
		Assert.Empty(Host.Exceptions);
	}
}
