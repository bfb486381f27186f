/*
 * Tests the slingshot players in 3D and 2D and the core control. A drag sets the aim, an arrow and
 * a simulated sight line show it, and a release turns it into a clamped jump force; fixed left and
 * right jumps, teleports, explosion and reset are tested as well. Load builds the 3D scene with a
 * play-zone trigger, ground, a wall on the Wall layer, a shaking camera and the player, while
 * Player and Sight add the parts both player types and both trajectory simulations share.
 * Velocities are read one step after a jump, so expected values are scaled by Time.deltaTime.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BallSlingshotTests : BallTest
{
	GameManager gm;
	SlingshotPlayer player;
	ScalableTrajectory arrow;
	LineRenderer line;
	Camera cam;

	static float Dt => Time.deltaTime;
	Vector3[] Line() => Enumerable.Range(0, line.positionCount).Select(line.GetPosition).ToArray();

	static T Player<T>(Vector3 pos, params System.Type[] types) where T : Component
	{
		// T is appended last, so the rigidbody, collider and trail exist before it is added;
		// Sphere is the first child, and the fragment particles start stopped.
		var p = Go("Player", null, pos, types.Append(typeof(TrailRenderer)).Append(typeof(T)).ToArray());
		Go("Sphere", p.transform);
		Add<ParticleSystem>("Fragments", p.transform).Stop();
		return p.GetComponent<T>();
	}

	static LineRenderer Sight<T>() where T : MonoBehaviour
	{
		var sim = Add<T>("Trajectory");
		// Reflection is used because both simulation types expose these public fields: 20
		// segments, with raycasts against the Wall layer only.
		typeof(T).GetField("segmentCount").SetValue(sim, 20);
		typeof(T).GetField("TrajectoryRaycast").SetValue(sim, (LayerMask)LayerMask.GetMask("Wall"));
		var sight = sim.gameObject.AddComponent<LineRenderer>();
		typeof(T).GetField("sightLine").SetValue(sim, sight);
		return sight;
	}

	// The 3D slingshot on a ground inside a 20 x 20 play zone, a wall 4 m ahead (layer "Wall"), the shaking camera.
	void Load() => Host.LoadScene(() =>
	{
		gm = GameLoop();
		cam = MainCamera(new Vector3(0, 10, -10));
		cam.gameObject.AddComponent<CameraFeedback>().SoftAmplitude = new Vector3(0, 0.5f, 0);
		var zone = Go("PlayZone", null, default, typeof(BoxCollider)).GetComponent<BoxCollider>();
		zone.tag = "PlayZone";
		zone.isTrigger = true;
		zone.size = new Vector3(20, 10, 20);
		Go("Ground", null, new Vector3(0, -0.5f, 0), typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(20, 1, 20);
		// The 1-deep wall at z = 4.5 has its front face at z = 4, where the sight line must stop.
		var wall = Go("Wall", null, new Vector3(0, 0, 4.5f), typeof(BoxCollider));
		wall.layer = LayerMask.NameToLayer("Wall");
		wall.GetComponent<BoxCollider>().size = new Vector3(20, 20, 1);
		player = Player<SlingshotPlayer>(new Vector3(0, 0.5f, 0), typeof(Rigidbody), typeof(SphereCollider));
		player.Trail = player.GetComponent<TrailRenderer>();
		player.Sphere = player.transform.GetChild(0).gameObject;
		player.SphereFragments = player.GetComponentInChildren<ParticleSystem>();
		// With ForceMode.Force, one step changes velocity by F·dt/mass, and mass defaults to 1, so
		// a force of 150 becomes 150·Dt.
		player.ForceModeUsed = ForceMode.Force;
		player.JumpForce = new Vector3(500, 0, 500);
		player.MaxJumpForce = new Vector3(400, 0, 400);
		player.FixedJumpForce = new Vector2(0.2f, 0.5f);
		arrow = player.Trajectory = Add<ScalableTrajectory>("Arrow", player.transform);
		arrow.ScaleAmplitude = new Vector2(1, 2);
		for (int i = 0; i < 3; i++) arrow.ArrowParts.Add(Go("Part" + i, arrow.transform));
		line = Sight<TrajectorySimulation>();
	});

	Vector3 V => player.GetComponent<Rigidbody>().velocity;

	void Jump(float x, float z)
	{
		player.PrepareJump();
		player.CurrentDrag = new Vector2(x, z);
		player.Jump(x, z);
		Host.Step();
	}

	[Fact]
	public void B6_Slingshot_ArrowAndLineAim_JumpFixedJumpsTeleportExplodeReset()
	{
		Load();
		Host.Step();
		player.PrepareJump();
		player.CurrentDrag = new Vector2(0.3f, 0.5f);
		Host.Run(0.2f);
		// The expected 1.5 lies half-way across ScaleAmplitude (1, 2), and the third arrow part
		// sits at z = 0.5.
		Assert.Equal(1.5f, arrow.transform.localScale.x, 3);
		Assert.Equal(0.5f, arrow.ArrowParts[2].transform.localPosition.z, 3);
		Vector3[] points = Line();
		// The sight line starts at the player, drops, reaches the wall face at z = 4 and ends
		// behind the start (z < 0); its colour is half-way from green to red.
		Near(player.transform.position, points[0]);
		Assert.True(points[3].y < points[0].y - 0.1f);
		Assert.InRange(points.Max(p => p.z), 3.9f, 4.001f);
		Assert.True(points.Last().z < 0);
		Assert.Equal(Color.Lerp(Color.green, Color.red, 0.5f), line.startColor);

		player.Jump(0.3f, 0.5f);
		Host.Step(2);
		// JumpForce (500, 500) times drag (0.3, 0.5) gives 150 and 250, both under the 400 cap.
		Assert.Equal(150 * Dt, V.x, 3);
		Assert.Equal(250 * Dt, V.z, 3);
		// The camera shake lifts the camera above y = 10.1, and the arrow shrinks to zero after
		// the jump.
		Assert.True(cam.transform.position.y > 10.1f);
		Host.Run(0.2f);
		Near(Vector3.zero, arrow.transform.localScale);

		player.Reset();
		Assert.Equal(new Vector3(0, 0.5f, 0), player.transform.position);
		Assert.Equal(Vector3.zero, V);
		// JumpLR alternates sides across Resets (-, then +), and JumpRight goes +; each uses
		// FixedJumpForce.x 0.2 × 500 = 100.
		var sides = new[] { 0, 1 }.Select(_ => { player.Reset(); player.PrepareJump(); player.JumpLR(); Host.Step(); return V.x; }).ToList();
		player.Reset();
		player.PrepareJump();
		player.JumpRight();
		Host.Step();
		sides.Add(V.x);
		Assert.Equal(new[] { -100 * Dt, 100 * Dt, 100 * Dt }, sides.ToArray());

		player.Reset();
		// The body is kinematic during the teleport; after 0.8 s it is at the destination at full
		// scale and dynamic again.
		player.Teleport(new Vector3(1, 0.5f, 0), new Vector3(-3, 0.5f, -3), true);
		Host.Run(0.3f);
		Assert.True(player.GetComponent<Rigidbody>().isKinematic);
		Host.Run(0.5f);
		Near(new Vector3(-3, 0.5f, -3), player.transform.position);
		Near(Vector3.one, player.transform.localScale);
		Assert.False(player.GetComponent<Rigidbody>().isKinematic);
		Jump(0, 0.5f);
		float vz = V.z;
		foreach (bool keep in new[] { true, false })
		{
			player.Teleport(Vector3.zero, new Vector3(0, 0.5f, -3), keep);
			Host.Run(0.8f);
			// Teleporting with keep true preserves the z velocity, and with false it zeroes it.
			Assert.Equal(keep ? vz : 0, V.z, 3);
		}
		player.Explode();
		Host.Run(0.2f);
		Near(Vector3.zero, player.Sphere.transform.localScale);
		Assert.True(player.SphereFragments.isPlaying);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void Slingshot_ForceClamped_NoAimWhileMoving_LeavingPlayZoneIsGameOver()
	{
		Load();
		Host.Step();
		// -2 × 500 and -3 × 500 both clamp to the -400 of MaxJumpForce.
		Jump(-2, -3);
		Assert.Equal(-400 * Dt, V.x, 3);
		Assert.Equal(-400 * Dt, V.z, 3);
		Vector3 v = V;
		player.PrepareJump();
		player.JumpRight();
		// A fixed jump while the ball is moving leaves the velocity unchanged.
		Assert.Equal(v, V);
		// Moving out of the play-zone trigger kills the player and shows the game-over panel.
		Host.Run(2);
		Assert.False(player.IsAlive);
		Assert.True(Shown(UIPanelName.GAME_OVER));
		player.Reset();
		Jump(1, 1);
		// After game over, Reset alone does not bring jumping back: the velocity stays zero.
		Assert.True(V.x == 0 && V.z == 0);
	}

	[Fact]
	public void B7_Slingshot2D_DragAimsLine_ReleaseJumpsClamped_FixedJumpsTeleportExplodeReset()
	{
		SlingshotPlayer2D p = null;
		ControlZone2D zone = null;
		Host.LoadScene(() =>
		{
			p = Player<SlingshotPlayer2D>(Vector3.zero, typeof(Rigidbody2D), typeof(BoxCollider2D));
			p.Trail = p.GetComponent<TrailRenderer>();
			p.Sphere = p.transform.GetChild(0).gameObject;
			p.SphereFragments = p.GetComponentInChildren<ParticleSystem>();
			p.JumpForce = new Vector2(400, 600);
			p.MaxJumpForce = new Vector2(300, 500);
			p.FixedJumpForce = new Vector2(0.5f, 0.5f);
			Add<BoxCollider2D>("Ground", null, new Vector3(0, -1, 0)).size = new Vector2(100, 1);
			var wall = Add<BoxCollider2D>("Wall", null, new Vector3(3.5f, 0, 0));
			wall.size = new Vector2(1, 100);
			wall.gameObject.layer = LayerMask.NameToLayer("Wall");
			line = Sight<TrajectorySimulation2D>();
			zone = Add<ControlZone2D>("ControlZone");
			zone.MaxPixelAmplitude = new Vector2(200, 200);
		});
		Vector2 V2() => p.GetComponent<Rigidbody2D>().velocity;
		Host.Step();
		Press(zone, 500, 500);
		Move(zone, 400, 300);
		Host.Step();
		// A drag of (-100, -200) px with MaxPixelAmplitude 200 gives CurrentDrag (0.5, 1),
		// reversed and divided by 200.
		Assert.Equal(new Vector2(0.5f, 1), p.CurrentDrag);
		Vector3[] points = Line();
		// The wall at x = 3.5, 1 wide, has its face at x = 3; the line rises, reaches that face
		// and ends back below x = 2.
		Assert.InRange(points.Max(q => q.x), 2.9f, 3.001f);
		Assert.True(points.Last().x < 2);
		Assert.True(points[1].y > points[0].y);
		Lift(zone, 400, 300);
		Host.Step();
		// x is 400 × 0.5 = 200; y is 600 × 1 = 600 clamped to 500, less the 9.81 of gravity over
		// one step.
		Assert.Equal(200 * Dt, V2().x, 3);
		Assert.Equal((500 - 9.81f) * Dt, V2().y, 3);

		var sides = new[] { 0, 1, 2 }.Select(i => { if (i == 0) p.JumpLeft(); else p.JumpLR(); Host.Step(); return V2().x; }).ToArray();
		// JumpLeft, then JumpLR twice, give -, -, +, each at 0.5 × 400 = 200.
		Assert.Equal(new[] { -200 * Dt, -200 * Dt, 200 * Dt }, sides);
		p.Reset();
		Assert.Equal(Vector3.zero, p.transform.position);
		Assert.Equal(Vector2.zero, V2());
		p.Teleport(Vector3.zero, new Vector3(-2, 0, 0), true);
		Host.Run(0.8f);
		Near(new Vector3(-2, 0, 0), p.transform.position);
		Near(Vector3.one, p.transform.localScale);
		p.JumpRight();
		Host.Step();
		float vx = V2().x;
		foreach (bool keep in new[] { true, false })
		{
			p.Teleport(Vector3.zero, new Vector3(-2, 0, 0), keep);
			Host.Run(0.8f);
			Assert.Equal(keep ? vx : 0, V2().x, 3);
		}
		p.Explode();
		Host.Run(0.2f);
		Near(Vector3.zero, p.Sphere.transform.localScale);
		Assert.True(p.SphereFragments.isPlaying);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void B8_CoreControl_VerticalDragMoves_EndOfDragEasesBack()
	{
		ControlZone zone = null;
		CoreControl core = null;
		Host.LoadScene(() =>
		{
			MainCamera();
			zone = Add<ControlZone>("ControlZone");
			zone.MaxPixelAmplitude = new Vector2(300, 300);
			core = Add<CoreControl>("Core", null, new Vector3(0, 1, 0));
		});
		Host.Step();
		Press(zone, 500, 500);
		Move(zone, 500, 600, 0, 100);
		Move(zone, 500, 650, 0, 50);
		// Drags of 100 and 50 px, with MaxPixelAmplitude 300, raise the core from y = 1 to y =
		// 2.5; after the lift it eases back to 1 within 0.4 s.
		Assert.Equal(2.5f, core.transform.position.y, 3);
		Lift(zone, 500, 650);
		Host.Run(0.4f);
		Assert.Equal(1f, core.transform.position.y, 3);
	}
}
