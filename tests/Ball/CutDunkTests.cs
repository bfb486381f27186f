/*
 * Tests the cable-cutting dunk scene. A ball hangs from two cables, and a swipe across the control
 * zone moves the finger tracker and cuts each cuttable cable whose rope it crosses. The freed ball
 * then falls through a moving bonus star that credits the star counter. The scene builder wires
 * each cable's joint, curve and rope collider, and ToScreen and CutSwipe turn world points at the
 * ropes' height into screen points. A separate test checks the star count read at load and after a
 * level reload.
 */
using BansheeGz.BGSpline.Curve;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BallCutDunkTests : BallTest
{
	BasketBallPassive ball;
	CableJoint left, right;
	CutDunkControlZone zone;
	FingerTracker finger;
	BonusStar star;
	DunkCutTitleScreen title;

	// A cable from its anchor to the ball: two curve points, a 2D collider on the "Cable" layer half-way, cut particles.
	static CableJoint Cable(float x, BasketBallPassive ball)
	{
		// The joint, the curve and the cable behaviour share one object at the anchor (x, 4, 0).
		var go = Go("Cable", null, new Vector3(x, 4, 0), typeof(ConfigurableJoint), typeof(BGCurve), typeof(CableJoint));
		var cable = go.GetComponent<CableJoint>();
		cable.Joint = go.GetComponent<ConfigurableJoint>();
		cable.CurveToDraw = go.GetComponent<BGCurve>();
		cable.ConnectedBall = ball;
		for (int i = 0; i < 2; i++) cable.CurveToDraw.AddPoint(Add<BGCurvePointGO>("Point" + i, go.transform));
		// An offset of (-x/2, -1.5) from the anchor puts the rope at world (x/2, 2.5), half-way to
		// the ball at (0, 1): (-1, 2.5) for the left cable and (1, 2.5) for the right.
		var rope = Add<BoxCollider2D>("Rope", go.transform, new Vector3(-x / 2, -1.5f, 0));
		rope.gameObject.layer = LayerMask.NameToLayer("Cable");
		rope.size = new Vector2(0.4f, 0.4f);
		cable.cutParticles = Add<ParticleSystem>("CutParticles", go.transform);
		return cable;
	}

	// The ball at (0, 1) hangs from anchors at (-2, 4) and (2, 4) (the right one finds the ball itself); a wide star below.
	void Load(bool leftCuttable = true) => Host.LoadScene(() =>
	{
		MainCamera(new Vector3(0, 0, -10));
		ball = Go("Ball", null, new Vector3(0, 1, 0), typeof(Rigidbody), typeof(SphereCollider), typeof(BasketBallPassive)).GetComponent<BasketBallPassive>();
		ball.tag = "BasketBall";
		left = Cable(-2, ball);
		left.Cuttable = leftCuttable;
		right = Cable(2, null);
		Add<CableCutter>("Cutter");
		zone = Add<CutDunkControlZone>("ControlZone");
		// A depth of 10 matches the camera's distance to the z = 0 plane the cables lie in, so the
		// tracker's world x can be checked directly.
		zone.FingerTrackerZDistance = 10;
		zone.MaxPixelAmplitude = new Vector2(300, 300);
		finger = Add<FingerTracker>("Finger");
		finger.Visual = Go("Dot", finger.transform);
		title = Add<DunkCutTitleScreen>("Title");
		title.TutorialGO = Go("Tutorial", title.transform);
		Add<CutDunkManager>("CutDunk");
		Add<StarsManager>("Stars").starsDisplayer = Add<Text>("StarsText");
		star = Add<BonusStar>("Star", null, new Vector3(0, -4, 0));
		var box = star.gameObject.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(12, 1, 1);
		star.ModelGO = Go("Model", star.transform);
		star.CollectParticles = Add<ParticleSystem>("Sparkles", star.transform);
		star.MovementOffset = new Vector3(1, 0, 0);
		Go("Net", null, default, typeof(Cloth), typeof(RegisterColliderCloth));
	});

	// The screen point over (x, y, 0), 10 in front of the camera: ScreenToWorldPoint is linear in x and y at a set depth.
	static Vector3 ToScreen(float x, float y)
	{
		// o is the world point under screen pixel (0, 0) and d the world step for one pixel in x
		// and y; dividing the offset from o by d inverts the mapping.
		Vector3 o = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 10)), d = Camera.main.ScreenToWorldPoint(new Vector3(1, 1, 10)) - o;
		return new Vector3((x - o.x) / d.x, (y - o.y) / d.y, 10);
	}

	void CutSwipe(float x0, float x1)
	{
		// y = 2.5 is the height of both rope colliders, so the swipe crosses every rope whose x
		// lies between x0 and x1.
		Vector3 a = ToScreen(x0, 2.5f), b = ToScreen(x1, 2.5f);
		Swipe(zone, a.x, a.y, b.x, b.y);
	}

	[Fact]
	public void B2_Stars_KeptAcrossLoads_AddStarShows()
	{
		PlayerPrefs.SetInt("StarsDunk", 3);
		Text shown = null;
		// The lambda assigns shown each time it runs, so after a reload the checks read whichever
		// Text the latest build made.
		Host.LoadScene(() => Add<StarsManager>("Stars").starsDisplayer = shown = Add<Text>("Count"));
		Host.Step();
		Assert.Equal("3", shown.text);
		StarsManager.Instance.AddStar(2);
		Assert.Equal("5", shown.text);
		// The count of 5 must survive the level reload.
		Application.LoadLevel(0);
		Host.Step(2);
		Assert.Equal("5", shown.text);
	}

	[Fact]
	public void B4_CutTheRope_CablesHold_SwipeCuts_BallFreedSpunAndCollectsStar()
	{
		Load();
		Go("Stone", null, new Vector3(5, -3, 0), typeof(Rigidbody), typeof(SphereCollider)); // untagged, falls through the star first
		Host.Run(1);
		Assert.Equal(1f, ball.transform.position.y, 1);
		// The joint limit equals the anchor-to-ball distance: from (-2, 4) to (0, 1) that is √13,
		// about 3.606.
		Assert.Equal(Vector3.Distance(left.transform.position, new Vector3(0, 1, 0)), left.Joint.linearLimit.limit, 3);
		// MovementOffset (1, 0, 0) carries the star to the right over the first second.
		Assert.True(star.transform.position.x > 0.9f);

		Vector3 a = ToScreen(-2.5f, 2.5f), b = ToScreen(-0.5f, 2.5f);
		Press(zone, a.x, a.y);
		Assert.True(finger.Visual.activeSelf);
		int particles = left.cutParticles.particleCount;
		// Dragging through the left rope at x = -1 cuts it: particles are emitted, the cable is no
		// longer cuttable, the tutorial hides and only the right cable stays connected.
		Move(zone, b.x, b.y);
		Assert.Equal(-0.5f, finger.transform.position.x, 3);
		Assert.True(left.cutParticles.particleCount > particles);
		Assert.False(left.Cuttable || title.TutorialGO.activeSelf);
		Assert.Equal(new[] { right }, ball.ConnectedCables);
		Lift(zone, b.x, b.y);
		Assert.False(finger.Visual.activeSelf);
		var end = ((BGCurvePointGO)left.CurveToDraw.Points[1]).transform;
		// The curve's end point is detached from its parent once the cable is cut.
		Assert.Null(end.parent);
		Host.Run(1);
		// The loose end settles at 0.8 of the anchor's distance to (-0.8, 2.5, 0), the right edge
		// of the left rope's 0.4-wide collider: 0.8 × √3.69 ≈ 1.537.
		Assert.Equal(0.8 * Vector3.Distance(left.transform.position, new Vector3(-0.8f, 2.5f, 0)), Vector3.Distance(left.transform.position, end.position), 2);

		CutSwipe(0.5f, 2.5f);
		Host.Step();
		Assert.Empty(ball.ConnectedCables);
		// With both cables cut, the ball is free and spins about z.
		Assert.NotEqual(0f, ball.R.angularVelocity.z);
		// The star's 12-wide trigger at y = -4 catches the falling ball within 2 s.
		Host.Run(2);
		Assert.True(star.Collected);
		Assert.Equal(1, StarsManager.Instance.stars);
		Assert.False(star.ModelGO.activeSelf);

		var col = ball.GetComponent<SphereCollider>();
		// Registering the ball's collider makes it the first entry of the cloth's first
		// sphere-collider pair.
		Object.FindObjectOfType<RegisterColliderCloth>().AddSphereColliderToCloth(col);
		Assert.Same(col, Object.FindObjectOfType<Cloth>().sphereColliders[0].first);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void Cut_OnlyCuttableCables_EachOnce()
	{
		Load(leftCuttable: false);
		Host.Step();
		// This swipe crosses both ropes, but only the cuttable right cable is cut.
		CutSwipe(-2.5f, 2.5f);
		Assert.Equal(new[] { left }, ball.ConnectedCables);
		float limit = right.Joint.linearLimit.limit;
		int particles = right.cutParticles.particleCount;
		// Swiping the cut right rope again changes neither its limit nor its particles, so each
		// cable is cut once.
		CutSwipe(0.5f, 2.5f);
		Assert.Equal(limit, right.Joint.linearLimit.limit);
		Assert.Equal(particles, right.cutParticles.particleCount);
		Host.Run(2);
		// The ball stays on the left cable within its limit and never reaches the star.
		Assert.True(Vector3.Distance(left.transform.position, ball.transform.position) <= left.Joint.linearLimit.limit + 1e-3f);
		Assert.False(star.Collected);
	}
}
