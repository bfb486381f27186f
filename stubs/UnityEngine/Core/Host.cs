// Stand-in for the Unity engine's player loop: Host loads a scene built in code and steps frames; World holds the live objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		// Exceptions thrown by scripts: the engine logs them and goes on, as Unity does.
		public static readonly List<Exception> Exceptions = new List<Exception>();

		// Empties the world (DontDestroyOnLoad objects stay), builds the scene with Awake and OnEnable held back until build returns.
		public static void LoadScene(Action build)
		{
			// The old roots are destroyed and the new scene is built within this call, with no
			// frame in between, while Unity's SceneManager.LoadScene completes the load on the
			// next frame.
			foreach (GameObject go in World.objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray())
				World.DestroyNow(go);
			World.scene = build;
			var before = new HashSet<GameObject>(World.objects);
			World.holding = true;
			try { build(); }
			finally { World.holding = false; }
			var created = World.objects.Where(g => !before.Contains(g)).ToArray();
			foreach (GameObject go in created)
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
					if (!mb.awoken && !mb.destroyed && go.activeInHierarchy) { mb.awoken = true; World.Call(mb, "Awake"); }
			foreach (GameObject go in created)
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
					if (mb.awoken && !mb.destroyed && mb.isActiveAndEnabled) World.Call(mb, "OnEnable");
		}

		// Frames of 1/60 s scaled by Time.timeScale.
		public static void Step(int frames = 1)
		{
			for (int f = 0; f < frames; f++) World.Frame();
		}
		public static void Run(float seconds) => Step(Mathf.CeilToInt(seconds / Time.FrameTime - 0.001f));

		// What a plugin reports from its own thread: the game sees it on the next frame (run as that frame begins).
		public static void Post(Action report) => World.posted.Add(report);

		public static void Press(KeyCode key) => Input.queued.Add(key);
		public static void Hold(KeyCode key, bool held)
		{
			if (held) { Input.held.Add(key); Input.queued.Add(key); }
			else Input.held.Remove(key);
		}
		public static void Touches(params Vector2[] positions) =>
			Input.m_Touches = positions.Select((p, i) => new Touch { fingerId = i, position = p, phase = TouchPhase.Began }).ToArray();

		// Destroys everything (OnDestroy runs) and clears prefs, time, input and Random for the next test.
		public static void Reset()
		{
			foreach (GameObject go in World.objects.Where(g => g.transform.parent == null).ToArray())
				World.DestroyNow(go);
			World.objects.Clear();
			World.destroyQueue.Clear();
			World.invokes.Clear();
			World.posted.Clear();
			World.scene = null;
			World.reloadPending = false;
			Exceptions.Clear();
			PlayerPrefs.DeleteAll();
			Time.Reset();
			Input.held.Clear();
			Input.down.Clear();
			Input.queued.Clear();
			Input.m_Touches = new Touch[0];
			Random.InitState(0);
			Application.targetFrameRate = -1;
			PhysicsWorld.Reset();
			Directory.Delete(Application.persistentDataPath, true);
		}
	}

	internal static class World
	{
		internal class Invocation { public MonoBehaviour target; public string method; public float time, repeat; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Action> posted = new List<Action>();
		internal static Action scene;
		internal static bool holding, reloadPending;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static void Add(GameObject go) => objects.Add(go);

		// Like the engine, a script with no parameterless constructor is still created (its own fields left to the scene).
		internal static Component Create(Type type)
		{
			const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			if (type.GetConstructor(any, Type.EmptyTypes) != null) return (Component)Activator.CreateInstance(type, true);
			object c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			Type t = type.BaseType;
			while (t.GetConstructor(any, Type.EmptyTypes) == null) t = t.BaseType;
			t.GetConstructor(any, Type.EmptyTypes).Invoke(c, null);
			return (Component)c;
		}

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = m;
		}

		internal static void Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) return;
			try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e)
			{
				Host.Exceptions.Add(e.InnerException);
				Debug.LogError(mb.GetType().Name + "." + name + ": " + e.InnerException);
			}
		}

		static IEnumerable<MonoBehaviour> Live(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) yield return mb;
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (holding || mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake");
			if (!mb.destroyed && mb.isActiveAndEnabled) Call(mb, "OnEnable");
		}

		internal static void Activate(GameObject go)
		{
			if (holding || !go.activeInHierarchy) return;
			foreach (MonoBehaviour mb in Live(go))
			{
				if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
				if (!mb.destroyed && mb.isActiveAndEnabled) Call(mb, "OnEnable");
			}
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (MonoBehaviour mb in Live(go))
				if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				bool active = go.activeInHierarchy;
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray().Reverse()) DestroyComponent(c, active);
				go.transform.SetParentRaw(null);
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c is MonoBehaviour mb && mb.awoken)
			{
				if (active && mb.enabled) Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
				invokes.RemoveAll(i => i.target == (object)mb);
			}
			c.OnDetached();
			c.destroyed = true;
		}

		static void Broadcast(string name, bool start = false)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (MonoBehaviour mb in Live(go))
				{
					if (!mb.awoken || !mb.isActiveAndEnabled || mb.started == start) continue;
					if (start) mb.started = true;
					Call(mb, name);
				}
			}
		}

		internal static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			foreach (Action report in posted.ToArray()) { posted.Remove(report); report(); }
			Broadcast("Start", true);
			// FixedUpdate and one physics step run exactly once per frame with
			// Time.fixedDeltaTime, however long the frame is, while Unity runs its fixed step zero
			// or more times per frame as accumulated time allows.
			Broadcast("FixedUpdate");
			PhysicsWorld.Step(Time.fixedDeltaTime);
			Broadcast("Update");
			RunInvokes();
			Broadcast("LateUpdate");
			foreach (var d in destroyQueue.Where(d => d.time <= Time.time).ToArray())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.obj);
			}
			Input.EndFrame();
			if (reloadPending && scene != null)
			{
				reloadPending = false;
				Host.LoadScene(scene);
			}
		}

		static void RunInvokes()
		{
			while (true)
			{
				Invocation due = invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).FirstOrDefault();
				if (due == null) return;
				if (due.repeat > 0f) due.time += due.repeat;
				else invokes.Remove(due);
				if (Find(due.target.GetType(), due.method) == null)
					Debug.LogError("Trying to Invoke method: " + due.target.GetType().Name + "." + due.method + " couldn't be called.");
				else Call(due.target, due.method);
			}
		}
	}
}
