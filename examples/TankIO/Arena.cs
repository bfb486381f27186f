// The Tank.io arena, built in code as the Unity scene holds it: GameObjects, components and their serialized fields.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the whole Tank.io scene in one Build call and keeps what the program and tests reach in
/// static fields, each call replacing the previous references; the private helpers at the end
/// create every GameObject.
/// </summary>
public static class Arena
{
	// What the program and the tests reach (set again on each load of the scene).
	public static IOGameManager Game;
	public static PlayerTankio Player;
	public static Tank[] Tanks;          // 0: the human's, 1-3: the AI's
	/// <summary>
	/// Players[i] is the IOPlayer on Tanks[i], so both arrays share indices.
	/// </summary>
	public static IOPlayer[] Players;
	/// <summary>
	/// Only AI tanks get a mind: Minds[i - 1] belongs to Tanks[i], so Minds[0] drives AITank1.
	/// </summary>
	public static AI_Mind[] Minds;
	public static ObstacleManager Obstacles;
	public static TankManager TankManager;
	public static IOLeaderboard Leaderboard;
	public static AnnouncementManager Announcements;
	public static UIController UI;
	public static ControlZone Control;
	public static FireMissileButton FireButton;
	public static IOTimerDisplayer Timer;
	public static FeedbackManager Feedback;
	public static FingerTracker Finger;
	public static Camera MainCamera;
	public static AI_Map Map;
	public static GameObject Ground, KillZone;
	public static Prop[] Props;
	public static Text KilledByText;

	/// <summary>
	/// One color per tank index; this and Spawns need at least four entries for Build's loop over
	/// four tanks.
	/// </summary>
	static readonly Color[] Colors = { new Color(0.2f, 0.5f, 1f), new Color(1f, 0.25f, 0.2f), new Color(0.3f, 0.85f, 0.3f), new Color(1f, 0.6f, 0.1f) };
	/// <summary>
	/// At y 0.5 each tank root sits half a unit above the ground's top face at y 0, and every spawn
	/// lies inside the 60 by 60 ground.
	/// </summary>
	static readonly Vector3[] Spawns = { new Vector3(0, 0.5f, -10), new Vector3(12, 0.5f, 4), new Vector3(-12, 0.5f, 4), new Vector3(0, 0.5f, 16) };

	public static void Build()
	{
		// Ground (with the mesh displacer tool), the KillZone below it, the AI map and two props.
		Ground = Go("Ground", null, 0, -0.5f, 0);
		// The root sits at y -0.5 and the box is 1 high, so the collider spans y -1 to 0 and its
		// top is the floor.
		Ground.AddComponent<BoxCollider>().size = new Vector3(60, 1, 60);
		var mf = Ground.AddComponent<MeshFilter>();
		// One quad of two triangles; local y 0.5 puts the visible surface at world y 0, level with
		// the collider's top.
		mf.sharedMesh = new Mesh { name = "Ground", vertices = new[] { new Vector3(-30, 0.5f, -30), new Vector3(30, 0.5f, -30), new Vector3(-30, 0.5f, 30), new Vector3(30, 0.5f, 30) }, triangles = new[] { 0, 2, 1, 1, 2, 3 } };
		Ground.AddComponent<MeshRenderer>();
		var displacer = Ground.AddComponent<MeshDisplacer>();
		displacer.r = mf;
		displacer.Amplitude = 0.5f;
		// Placed 40 below the floor with a 400 by 400 box, far wider than the 60 by 60 ground, so
		// it lies under every edge.
		KillZone = Go("KillZone", null, 0, -40, 0);
		KillZone.tag = "KillZone";
		KillZone.AddComponent<BoxCollider>().size = new Vector3(400, 2, 400);
		Map = Go("AI_Map").AddComponent<AI_Map>();
		// x and z each take -20, -10, 0, 10 and 20, giving a 5 by 5 grid of 25 nodes, all children
		// of the map.
		for (int x = -20; x <= 20; x += 10)
			for (int z = -20; z <= 20; z += 10)
				Go("Node", Map.transform, x, 0.5f, z).AddComponent<AI_MapNode>();
		Props = new Prop[2];
		for (int i = 0; i < 2; i++)
		{
			// Crates at (18, 1, 18) and (-18, 1, -18); scaled by 2, their unit box is 2 high, so
			// centred at y 1 their base rests on y 0.
			var crate = Mesh("Crate", null, i == 0 ? 18 : -18, 1, i == 0 ? 18 : -18, 2);
			crate.tag = "Prop";
			crate.AddComponent<BoxCollider>();
			Props[i] = crate.AddComponent<Prop>();
			Props[i].HealthPoints = 20;
		}

		// Managers
		Game = Go("IOGameManager").AddComponent<IOGameManager>();
		Game.SessionTime = 60;
		Game.PlayerLevelThresholds = new List<int> { 30, 80, 160, 300 };
		Obstacles = Go("ObstacleManager").AddComponent<ObstacleManager>();
		// Both templates are built inactive under the manager's own transform.
		Obstacles.ModelObstacle = BuildBlock(Obstacles.transform);
		Obstacles.CashPartModel = BuildCash(Obstacles.transform);
		// Three keys: light blue at 0, yellow at 0.5, red at 1.
		Obstacles.BlockColor = new Gradient { colorKeys = new[] { new GradientColorKey(new Color(0.4f, 0.8f, 1f), 0), new GradientColorKey(new Color(1f, 0.9f, 0.2f), 0.5f), new GradientColorKey(new Color(1f, 0.3f, 0.3f), 1) } };
		Obstacles.SpawnedBlockOnStart = 8;
		// Both lists hold five Vector2 entries, each with x no greater than y.
		Obstacles.HealthLevels = new List<Vector2> { new Vector2(5, 15), new Vector2(10, 30), new Vector2(20, 50), new Vector2(40, 80), new Vector2(60, 120) };
		Obstacles.SizeLevels = new List<Vector2> { new Vector2(1.5f, 2.5f), new Vector2(2, 3), new Vector2(2.5f, 3.5f), new Vector2(3, 4), new Vector2(3.5f, 4.5f) };
		TankManager = Go("TankManager").AddComponent<TankManager>();
		// Built by the same BuildTank as the play tanks, but it gets no IOPlayer and is switched
		// off once built.
		TankManager.TankModel = BuildTank("TankModel", TankManager.transform, Vector3.zero);
		TankManager.TankModel.gameObject.SetActive(false);
		TankManager.MissileModel = BuildMissile(TankManager.transform);
		Feedback = Go("FeedbackManager").AddComponent<FeedbackManager>();
		// Add keeps TextMeshPro on a plain Transform, so this feedback text is a world-space
		// object.
		Feedback.TMPFeedback = Add<TextMeshPro>("Feedback", Feedback.transform);
		Feedback.TMPFeedback.gameObject.SetActive(false);
		Feedback.ExplosionParticles = Particles("Explosion", Feedback.transform);
		var fingerGo = Go("FingerTracker");
		Finger = fingerGo.AddComponent<FingerTracker>();
		Finger.Visual = Mesh("Visual", fingerGo.transform, 0, 0, 0, 0.5f);

		// Tanks: the human's, then three AI tanks
		Tanks = new Tank[4];
		Players = new IOPlayer[4];
		Minds = new AI_Mind[3];
		for (int i = 0; i < 4; i++)
		{
			// Names run PlayerTank, then AITank1 to AITank3, with no parent, each at Spawns[i].
			Tanks[i] = BuildTank(i == 0 ? "PlayerTank" : "AITank" + i, null, Spawns[i]);
			var p = Players[i] = Tanks[i].gameObject.AddComponent<IOPlayer>();
			p.HumanPlayer = i == 0;
			p.PlayerColor = Colors[i];
			p.ControlledTank = Tanks[i];
			if (i == 0)
			{
				p.PlayerName = "You";
				Player = Tanks[i].gameObject.AddComponent<PlayerTankio>();
				Player.SelfIOPlayer = p;
				Player.PlayerTank = Tanks[i];
				// The human tank skips the AI setup below, so it never gets an AI_Mind nor joins
				// Game.AI_Minds.
				continue;
			}
			var m = Minds[i - 1] = Tanks[i].gameObject.AddComponent<AI_Mind>();
			m.SelfIOPlayer = p;
			m.ControlledTank = Tanks[i];
			m.AttackEnemies = true;
			m.AttackDistance = 8;
			m.CashToBother = 2;
			m.GoldScanSphereRadius = 2;
			m.GoldScanDistance = 12;
			Game.AI_Minds.Add(m);
		}
		// All four IOPlayers join PlayersInGame, while AI_Minds holds only the three AI minds.
		Game.PlayersInGame.AddRange(Players);

		// Main camera, following the human's tank
		var cam = Go("Main Camera", null, 0, 30, -32);
		cam.tag = "MainCamera";
		cam.transform.rotation = Quaternion.Euler(50, 0, 0);
		MainCamera = cam.AddComponent<Camera>();
		var follow = cam.AddComponent<FollowGameObject>();
		follow.Target = Tanks[0].transform;
		// Only X and Z are switched on here; Y keeps the component's own value.
		follow.X = follow.Z = true;

		// UI: panels, leaderboard, announcements
		var canvas = Go("Canvas", null, 0, 0, 0, true);
		UI = canvas.AddComponent<UIController>();
		// Each Panel call returns the panel's transform, so the gameplay and end panels receive
		// children below.
		Panel(canvas.transform, UIPanelName.TITLE_SCREEN, "Tank.io");
		var gameplay = Panel(canvas.transform, UIPanelName.GAMEPLAY, null);
		var end = Panel(canvas.transform, UIPanelName.IO_SESSION_END, "TIME UP!");
		// Built by hand rather than through Panel because it needs UIPanelKilledBy; it starts
		// inactive.
		var dead = Go("IO_DEAD", canvas.transform, 0, 0, 0, true).AddComponent<UIPanelKilledBy>();
		dead.PanelName = UIPanelName.IO_DEAD;
		// The same Text is kept in KilledByText so Program can print it after a death.
		dead.KilledByTextDisplayer = KilledByText = Txt("KilledBy", dead.transform, "");
		dead.gameObject.SetActive(false);

		var zone = Go("ControlZone", gameplay, 0, 0, 0, true);
		((RectTransform)zone.transform).sizeDelta = new Vector2(1080, 1920);
		Control = zone.AddComponent<ControlZone>();
		Control.MaxPixelAmplitude = new Vector2(200, 200);
		Control.FingerTrackerZDistance = 10;
		Control.UI_Joystick = (RectTransform)Go("Joystick", gameplay, 0, 0, 0, true).transform;
		Control.UI_JoystickHead = (RectTransform)Go("Head", Control.UI_Joystick, 0, 0, 0, true).transform;
		// The joystick and its head are rect children of the gameplay panel and start hidden.
		Control.UI_Joystick.gameObject.SetActive(false);

		// Offset 400 right and 700 down from the gameplay panel's centre.
		var button = Go("FireMissileButton", gameplay, 400, -700, 0, true);
		FireButton = button.AddComponent<FireMissileButton>();
		// Image, Outline and Mask share the button's GameObject; the images below are rect
		// children because Image is a Graphic.
		FireButton.BackgroundImage = button.AddComponent<Image>();
		button.AddComponent<Outline>();
		FireButton.ButtonMask = button.AddComponent<Mask>();
		FireButton.CooldownFill = Add<Image>("CooldownFill", button.transform);
		FireButton.MissileImage = Add<Image>("MissileImage", button.transform);
		FireButton.ButtonShadow = Add<Image>("Shadow", button.transform);
		FireButton.ReadyGO = Txt("Ready", button.transform, "READY!").gameObject;
		Timer = Go("Timer", gameplay, 0, 850, 0, true).AddComponent<IOTimerDisplayer>();

		// Parented to the canvas rather than a panel, so no panel's activation hides it.
		var board = Go("Leaderboard", canvas.transform, -350, 800, 0, true);
		Leaderboard = board.AddComponent<IOLeaderboard>();
		Leaderboard.InGamePlayers.AddRange(Players);
		Leaderboard.PlayerScoresToDisplay = 4;
		var rows = Go("Rows", board.transform, 0, 0, 0, true).transform;
		// The row template is kept inactive under Rows.
		Leaderboard.DisplayerModel = Row("Row", rows);
		Leaderboard.DisplayerModel.gameObject.SetActive(false);
		Leaderboard.HumanScoreDisplayer = Row("YourRow", board.transform);
		// Four result rows, Result1 to Result4, live on the IO_SESSION_END panel; Program prints
		// the active ones.
		for (int i = 0; i < 4; i++)
			Leaderboard.ResultDisplayers.Add(Row("Result" + (i + 1), end));

		Announcements = Go("AnnouncementManager", canvas.transform, 0, 0, 0, true).AddComponent<AnnouncementManager>();
		var banner = Go("Banner", Announcements.transform, 0, 500, 0, true);
		Announcements.BannerGO = banner;
		Announcements.BannerText = Txt("Message", banner.transform, "");
		Announcements.InAnimationEase = LeanTweenType.easeOutBack;
		Announcements.OutAnimationEase = LeanTweenType.easeInBack;
		// One icon per AnnouncementIconName value, named after it, each with an Image, all under
		// the banner.
		foreach (AnnouncementIconName n in System.Enum.GetValues(typeof(AnnouncementIconName)))
		{
			var icon = Add<AnnouncementIcon>(n.ToString(), banner.transform);
			icon.gameObject.AddComponent<Image>();
			icon.IconName = n;
			Announcements.AvailableIcons.Add(icon);
		}
		var tracker = Go("OutOfScreenTracker", canvas.transform, 0, 0, 0, true);
		((RectTransform)tracker.transform).sizeDelta = new Vector2(1000, 1800);
		tracker.AddComponent<OutOfScreenTrackerManager>();
		Feedback.flashImage = (RectTransform)Go("Flash", canvas.transform, 0, 0, 0, true).transform;
		// White with zero alpha, so the flash starts fully transparent.
		Feedback.flashImage.gameObject.AddComponent<Image>().color = new Color(1, 1, 1, 0);
	}

	// A tank: body, model, turret with its gun and bullets, detection/score/vacuum zones, balloon, label, tomb, particles.
	static Tank BuildTank(string name, Transform parent, Vector3 position)
	{
		var root = Go(name, parent, position.x, position.y, position.z);
		root.tag = "Tank";
		// The Tank layer must exist in the project's layer settings for NameToLayer to find it.
		root.layer = LayerMask.NameToLayer("Tank");
		var rb = root.AddComponent<Rigidbody>();
		rb.mass = 2;
		rb.drag = 2;
		var body = root.AddComponent<BoxCollider>();
		// Centre y 1 and height 3 span local y -0.5 to 2.5, so with the root at y 0.5 the box
		// bottom touches the floor.
		body.center = new Vector3(0, 1, 0);
		body.size = new Vector3(2, 3, 2.4f);
		var t = root.AddComponent<Tank>();
		t.TankColliders.Add(body);
		t.ImpactForceMultiplier = 1;
		t.ImpactForceMode = ForceMode.Impulse;
		t.MovementSpeed = 6;
		t.GunRotationSpeed = 360;
		t.BodyRotationSpeed = 180;
		t.MissileFrequency = 5;
		t.RespawnDelay = 3;
		t.LevelUpScale = true;
		t.TankModelGO = Mesh("Model", root.transform, 0, 0, 0, 1);
		t.GunTurretGO = Mesh("Turret", root.transform, 0, 0.6f, 0, 0.8f);
		// The gun sits 1.4 forward on the turret's local z; with the turret scaled 0.8 that is
		// 1.12 world units.
		var gun = Add<Gun>("Gun", t.GunTurretGO.transform, 0, 0, 1.4f);
		// This overload puts the looping bullet system on the gun's own GameObject, and Gun and
		// Tank hold that same system.
		gun.BulletParticleSystem = t.GunProjectileSystem = Particles("Bullets", gun.gameObject, true);
		// main and emission are module structs whose setters write straight to the system, so no
		// reassignment is needed.
		var main = t.GunProjectileSystem.main;
		main.startSpeed = 25;
		var emission = t.GunProjectileSystem.emission;
		emission.rateOverTimeMultiplier = 8;
		t.GunsOnTank.Add(gun);
		t.LaserSight = Add<LineRenderer>("LaserSight", t.GunTurretGO.transform);
		t.Missile_BuildParticles = Particles("MissileBuild", t.GunTurretGO.transform);
		t.Missile_FireParticles = Particles("MissileFire", t.GunTurretGO.transform);
		// Trigger spheres of radius 15, 12 and 3 on child GameObjects, nested from widest to
		// narrowest.
		t.EnemyDetectionZone = Zone("EnemyDetectionZone", root.transform, 15);
		t.ScoreDetectionZone = Zone("ScoreDetectionZone", root.transform, 12);
		t.GoldVacuumZone = Zone("GoldVacuumZone", root.transform, 3);

		// The reserve sits half a unit up and one unit behind the tank's centre.
		var reserve = t.CashBalloon = Add<CashReserve>("CashReserve", root.transform, 0, 0.5f, -1);
		reserve.Balloon = Mesh("Balloon", reserve.transform, 0, 3, 0, 1);
		reserve.BalloonRididbody = reserve.Balloon.AddComponent<Rigidbody>();
		reserve.BalloonRididbody.useGravity = false;
		reserve.BalloonRididbody.drag = 2;
		reserve.BalloonAnchor = reserve.Balloon.transform;
		reserve.BalloonString = reserve.gameObject.AddComponent<LineRenderer>();
		reserve.CollectParticles = Particles("CollectParticles", reserve.transform);
		reserve.FloatingForce = new Vector3(0, 3, 0);
		// The joint ties the reserve to the balloon body with a 3-unit linear limit on all three
		// axes.
		var joint = reserve.gameObject.AddComponent<ConfigurableJoint>();
		joint.connectedBody = reserve.BalloonRididbody;
		joint.linearLimit = new SoftJointLimit { limit = 3 };
		joint.xMotion = joint.yMotion = joint.zMotion = ConfigurableJointMotion.Limited;

		var info = t.InfoDisplayer3D = Add<IOInfoDisplayer3D>("Label", root.transform, 0, 3, 0);
		info.gameObject.AddComponent<LookAtCamera>().FlipZ = true;
		info.RankBackground = Add<SpriteRenderer>("RankBackground", info.transform);
		info.NameDisplayer = Add<TextMeshPro>("Name", info.transform);
		info.RankDisplayer = Add<TextMeshPro>("Rank", info.transform);
		info.ScoreDisplayer = Add<TextMeshPro>("Score", info.transform);
		// Only the human highlight starts off; the crown and dead markers start active.
		info.HumanHighlightGO = Go("YouHighlight", info.transform);
		info.HumanHighlightGO.SetActive(false);
		info.FirstRankGO = Go("Crown", info.transform);
		info.DeadGO = Go("Dead", info.transform);

		t.Tomb = Mesh("Tomb", root.transform, 0, 0, 0, 1);
		t.Tomb.SetActive(false);
		t.DeathParticles = Particles("DeathParticles", root.transform);
		t.LevelUp_BuildUpParticles = Particles("LevelUpBuildUp", root.transform);
		t.LevelUp_DoneParticles = Particles("LevelUpDone", root.transform);
		return t;
	}

	// The block template: Block tag and layer, health texts, hitmark, hit/impact/explosion particles.
	static ScoreObstacle BuildBlock(Transform parent)
	{
		var go = Go("Block", parent, 0, 3, 0);
		// Deactivated before its components are added, so their Awake waits until a copy is
		// activated.
		go.SetActive(false);
		go.tag = "Block";
		go.layer = LayerMask.NameToLayer("Block");
		go.AddComponent<Rigidbody>().drag = 3;
		var b = go.AddComponent<ScoreObstacle>();
		b.ModelCollider = go.AddComponent<BoxCollider>();
		b.ImpactForceMultiplier = 0.3f;
		b.ImpactForceMode = ForceMode.Impulse;
		b.GiveScoreOnHit = true;
		b.SpawnedCashOnDeath = 1;
		b.UpdateColorOnHit = true;
		b.ModelGO = Mesh("Model", go.transform, 0, 0, 0, 1);
		// At 0.51 the texts sit just outside the top and front faces of a unit cube.
		b.HealthDisplayers.Add(Add<TextMeshPro>("HealthTop", go.transform, 0, 0.51f, 0));
		b.HealthDisplayers.Add(Add<TextMeshPro>("HealthFront", go.transform, 0, 0, -0.51f));
		b.HitmarkGO = Go("Hitmark", go.transform);
		b.HitmarkGO.SetActive(false);
		b.HitParticles = Particles("HitParticles", go.transform);
		b.HitImpactParticles = Particles("HitImpactParticles", go.transform);
		b.ExplodeParticles = Particles("ExplodeParticles", go.transform);
		b.ExplodeParticles.gameObject.AddComponent<MeshRenderer>();
		return b;
	}

	// The gold template: layer Gold, a small sphere body.
	static Cash BuildCash(Transform parent)
	{
		var go = Mesh("Cash", parent, 0, 1, 0, 0.5f);
		go.SetActive(false);
		go.layer = LayerMask.NameToLayer("Gold");
		var c = go.AddComponent<Cash>();
		c.r = go.AddComponent<Rigidbody>();
		c.r.drag = 1;
		c.CollisionSphere = go.AddComponent<SphereCollider>();
		c.VaccumEase = LeanTweenType.easeInBack;
		return c;
	}

	static Missile BuildMissile(Transform parent)
	{
		// Parked 100 units below the origin and inactive.
		var go = Mesh("Missile", parent, 0, -100, 0, 1);
		go.SetActive(false);
		go.tag = "Missile";
		go.AddComponent<Rigidbody>().useGravity = false;
		var box = go.AddComponent<BoxCollider>();
		// A 0.6 by 0.6 box stretched to 2 along local z.
		box.size = new Vector3(0.6f, 0.6f, 2);
		var m = go.AddComponent<Missile>();
		m.MissileCollider = box;
		m.MissileSpeed = 30;
		m.ExplodeParticles = Particles("ExplodeParticles", go.transform);
		return m;
	}

	/// <summary>
	/// Creates a rect GameObject named after the panel, adds a Title text only when a title is
	/// given, and returns its transform for callers to fill.
	/// </summary>
	static Transform Panel(Transform canvas, UIPanelName name, string title)
	{
		var p = Go(name.ToString(), canvas, 0, 0, 0, true).AddComponent<UIPanel>();
		p.PanelName = name;
		if (title != null) Txt("Title", p.transform, title);
		// Only TITLE_SCREEN starts active, so the game opens on the title screen.
		p.gameObject.SetActive(name == UIPanelName.TITLE_SCREEN);
		return p.transform;
	}

	static IOLeaderboardItem Row(string name, Transform parent)
	{
		// ui true gives the row a RectTransform even though IOLeaderboardItem is not a Graphic.
		var row = Add<IOLeaderboardItem>(name, parent, 0, 0, 0, true);
		row.BackgroundImage = row.gameObject.AddComponent<Image>();
		row.RankDisplayer = Txt("Rank", row.transform, "");
		row.DeadDisplayerGO = Txt("Dead", row.transform, "X").gameObject;
		row.PlayerNameDisplayer = Txt("Name", row.transform, "");
		row.ScoreDisplayer = Txt("Score", row.transform, "0");
		row.YouHighlight = Go("You", row.transform, 0, 0, 0, true);
		return row;
	}

	static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool ui = false)
	{
		var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		// Passing false keeps the local values, so the localPosition set next is relative to the
		// parent.
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// &amp;&amp; binds tighter than ||, so a RectTransform is used when ui is true or T is a
	/// Graphic other than TextMeshPro: Add&lt;Image&gt; and Add&lt;Text&gt; get one,
	/// Add&lt;TextMeshPro&gt; and Add&lt;SphereCollider&gt; do not.
	/// </summary>
	static T Add<T>(string name, Transform parent, float x = 0, float y = 0, float z = 0, bool ui = false) where T : Component
		=> Go(name, parent, x, y, z, ui || typeof(Graphic).IsAssignableFrom(typeof(T)) && !typeof(TextMeshPro).IsAssignableFrom(typeof(T))).AddComponent<T>();

	static GameObject Mesh(string name, Transform parent, float x, float y, float z, float size)
	{
		var go = Go(name, parent, x, y, z);
		// Scales uniformly by size and adds an empty MeshFilter with a MeshRenderer.
		go.transform.localScale = Vector3.one * size;
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static Text Txt(string name, Transform parent, string text)
	{
		// Text is a Graphic, so Add gives it a RectTransform.
		var t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	static SphereCollider Zone(string name, Transform parent, float radius)
	{
		// The trigger sphere sits on its own child, so the parent's body collider stays solid.
		var zone = Add<SphereCollider>(name, parent);
		zone.isTrigger = true;
		zone.radius = radius;
		return zone;
	}

	// Scene particle systems do not play on awake; bullets loop, one-shot effects last half a second.
	static ParticleSystem Particles(string name, Transform parent) => Particles(name, Go(name, parent), false);
	/// <summary>
	/// Adds the system to the given GameObject itself; the other overload first makes a child named
	/// after the effect.
	/// </summary>
	static ParticleSystem Particles(string name, GameObject go, bool loop)
	{
		var ps = go.AddComponent<ParticleSystem>();
		var main = ps.main;
		main.playOnAwake = false;
		main.loop = loop;
		main.duration = loop ? 5 : 0.5f;
		return ps;
	}
}
