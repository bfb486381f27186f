/*
 * Tests the fire-fighting scene. Fires spawn on the front of the building up to a cap, and
 * dragging the control turns the canon and sprays water drops that put fires out. Load builds the
 * fire and water prefabs, the building and the canon and wires them into the game manager, while
 * Spray holds a straight-up drag for a set time. The second test checks that fires go out only
 * with enough water in a short span, and recover if left dry.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BallFireTests : BallTest
{
	ControlManager_STF control;
	GameObject canon;
	Transform aim;

	// The canon at the origin faces the building at z = 10; a fire's trigger (radius 2) covers the building's middle.
	void Load() => Host.LoadScene(() =>
	{
		MainCamera(new Vector3(0, 0, -10));
		var prefabs = Prefabs();
		var fire = Go("Fire", prefabs, default, typeof(SphereCollider), typeof(FireBehaviour_STF));
		fire.GetComponent<SphereCollider>().isTrigger = true;
		fire.GetComponent<SphereCollider>().radius = 2;
		var water = Go("Water", prefabs, default, typeof(Rigidbody), typeof(SphereCollider));
		water.tag = "Water";
		water.GetComponent<SphereCollider>().radius = 0.1f;
		var building = Go("Building", null, new Vector3(0, 0, 10), typeof(MeshFilter));
		// Unit bounds scaled to (2, 2, 1) at z = 10 put the building's front face at z = 9.5,
		// where the fires are expected to sit.
		building.GetComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, Vector3.one) };
		building.transform.localScale = new Vector3(2, 2, 1);
		canon = Go("Canon", null, default, typeof(SphereCollider), typeof(BehaviourCanon_STF));
		canon.GetComponent<SphereCollider>().isTrigger = true;
		canon.GetComponent<BehaviourCanon_STF>().targetAim = aim = Go("Aim").transform;
		var gm = Add<GameManager_STF>("GameManager");
		gm.canon = canon;
		gm.water = water;
		gm.fireObj = fire;
		gm.immeubleTransform = building.transform;
		gm.SpawnRandomFire = true;
		gm.maxFire = 4;
		gm.puissanceShoot = 3000;
		control = Add<ControlManager_STF>("Control");
	});

	static FireBehaviour_STF[] Fires() => Object.FindObjectsOfType<FireBehaviour_STF>();
	/// <summary>
	/// FindObjectsOfType skips inactive objects, so the water prefab under the inactive holder is
	/// not counted as a drop.
	/// </summary>
	static int Drops() => Object.FindObjectsOfType<Rigidbody>().Count(r => r.CompareTag("Water"));

	// Press on the canon, pull straight up (aim at the building), hold for some seconds, release.
	void Spray(float seconds)
	{
		Press(control, 540, 960);
		Move(control, 540, 1060);
		Host.Run(seconds);
		Lift(control, 540, 1060);
	}

	[Fact]
	public void B3_FireFighting_FiresAppear_CanonSpraysAims_WaterPutsThemOut()
	{
		Load();
		Host.Step();
		// Two fires exist after the first frame, and within 9 s their number reaches maxFire (4).
		Assert.Equal(2, Fires().Length);
		Assert.All(Fires(), f => Assert.Equal(9.5f, f.transform.position.z, 3));
		Host.Run(9);
		var lit = Fires();
		Assert.Equal(4, lit.Length);

		Press(control, 540, 960);
		// A drag of (100, 100) px turns the canon 45° so that forward.x is about -0.707.
		Move(control, 640, 1060);
		Host.Step();
		Assert.Equal(-0.707f, canon.transform.forward.x, 2);
		Move(control, 540, 1060);
		Host.Run(1.5f);
		Assert.True(Drops() > 40);
		Assert.All(lit, f => Assert.True(f == null));
		Assert.True(Fires().Length < 4);
		Lift(control, 540, 1060);
		// After the lift, the drop count holds steady for 0.6 s, and the aim returns to (0, 0,
		// 100) with the canon facing +z.
		int drops = Drops();
		Host.Run(0.6f);
		Assert.Equal(drops, Drops());
		Assert.Equal(new Vector3(0, 0, 100), aim.position);
		Assert.Equal(1f, canon.transform.forward.z, 3);
		// A short spray followed by a new press must still turn the canon.
		Spray(0.1f);
		Host.Run(0.2f);
		Press(control, 540, 960);
		Move(control, 640, 1060);
		Host.Run(0.5f);
		Assert.Equal(-0.707f, canon.transform.forward.x, 2);
	}

	[Fact]
	public void Fire_OutOnlyWithEnoughWater_RecoversWhenUnwatered()
	{
		Load();
		Host.Step();
		var lit = Fires();
		// Two half-second sprays 20 s apart leave the first fires lit; a third spray 1 s after the
		// second puts them out.
		Spray(0.5f);
		Host.Run(20);
		Spray(0.5f);
		Host.Run(1);
		Assert.All(lit, f => Assert.True(f != null));
		Spray(0.5f);
		Host.Run(1);
		Assert.All(lit, f => Assert.True(f == null));
	}
}
