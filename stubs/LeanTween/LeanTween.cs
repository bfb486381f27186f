// Stand-in for LeanTween (Dented Pixel): a small working tween engine with the calls the scripts make, driven by a hidden updater.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The library's LeanTweenType has more values than these, such as easeInQuad and easeInCubic, so a
/// script that uses one of them would not build against this stub.
/// </summary>
public enum LeanTweenType
{
	notUsed, linear,
	easeOutQuad, easeInOutQuad,
	easeOutCubic, easeInOutCubic,
	easeOutSine, easeInOutSine,
	easeInExpo, easeOutExpo,
	easeInBack, easeOutBack,
	easeInBounce, easeOutBounce, easeInOutBounce,
	once, clamp, pingPong
}

public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static LeanTweenUpdater updater;
	static int lastId;

	public static LTDescr scale(GameObject go, Vector3 to, float time) => Add(go, LTDescr.Kind.Scale, to, time);
	public static LTDescr scaleZ(GameObject go, float to, float time) => Add(go, LTDescr.Kind.ScaleZ, new Vector3(to, 0, 0), time);
	public static LTDescr move(GameObject go, Vector3 to, float time) => Add(go, LTDescr.Kind.Move, to, time);
	public static LTDescr moveLocal(GameObject go, Vector3 to, float time) => Add(go, LTDescr.Kind.MoveLocal, to, time);
	public static LTDescr moveLocalX(GameObject go, float to, float time) => Add(go, LTDescr.Kind.MoveLocalX, new Vector3(to, 0, 0), time);
	public static LTDescr moveLocalY(GameObject go, float to, float time) => Add(go, LTDescr.Kind.MoveLocalY, new Vector3(to, 0, 0), time);
	public static LTDescr moveLocalZ(GameObject go, float to, float time) => Add(go, LTDescr.Kind.MoveLocalZ, new Vector3(to, 0, 0), time);
	public static LTDescr rotate(GameObject go, Vector3 to, float time) => Add(go, LTDescr.Kind.Rotate, to, time);
	public static LTDescr rotateLocal(GameObject go, Vector3 to, float time) => Add(go, LTDescr.Kind.RotateLocal, to, time);
	public static LTDescr rotateZ(GameObject go, float to, float time) => Add(go, LTDescr.Kind.RotateZ, new Vector3(to, 0, 0), time);
	public static LTDescr alpha(GameObject go, float to, float time) => Add(go, LTDescr.Kind.Alpha, new Vector3(to, 0, 0), time);
	public static LTDescr alpha(RectTransform rect, float to, float time) => Add(rect.gameObject, LTDescr.Kind.Alpha, new Vector3(to, 0, 0), time);

	// Turns the object by `add` degrees about `axis` in its local space.
	public static LTDescr rotateAroundLocal(GameObject go, Vector3 axis, float add, float time)
	{
		LTDescr d = Add(go, LTDescr.Kind.RotateAround, new Vector3(add, 0, 0), time);
		d.axis = axis;
		return d;
	}

	public static LTDescr color(GameObject go, Color to, float time)
	{
		LTDescr d = Add(go, LTDescr.Kind.Color, Vector3.zero, time);
		d.toColor = to;
		return d;
	}

	public static LTDescr value(GameObject go, Action<float> onUpdate, float from, float to, float time)
	{
		LTDescr d = Add(go, LTDescr.Kind.Value, new Vector3(to, 0, 0), time);
		d.from = new Vector3(from, 0, 0);
		d.onUpdate = onUpdate;
		return d;
	}

	public static void cancel(GameObject go)
	{
		foreach (LTDescr d in tweens.ToArray())
			if (ReferenceEquals(d.go, go)) Remove(d);
	}

	public static void cancel(int id)
	{
		LTDescr d = Find(id);
		if (d != null) Remove(d);
	}

	public static bool isTweening(GameObject go) => tweens.Exists(d => ReferenceEquals(d.go, go));
	public static bool isTweening(int id) => Find(id) != null;

	public static void pause(GameObject go)
	{
		foreach (LTDescr d in tweens)
			if (ReferenceEquals(d.go, go)) d.paused = true;
	}

	public static void resume(GameObject go)
	{
		foreach (LTDescr d in tweens)
			if (ReferenceEquals(d.go, go)) d.paused = false;
	}

	static LTDescr Find(int id) => id <= 0 ? null : tweens.Find(d => d.id == id);

	static void Remove(LTDescr d)
	{
		d.done = true;
		tweens.Remove(d);
	}

	static LTDescr Add(GameObject go, LTDescr.Kind kind, Vector3 to, float time)
	{
		if (updater == null)
		{
			GameObject host = new GameObject("~LeanTween");
			UnityEngine.Object.DontDestroyOnLoad(host);
			updater = host.AddComponent<LeanTweenUpdater>();
		}
		LTDescr d = new LTDescr(++lastId, go, kind, to, time);
		// The list grows without limit here, whereas LeanTween itself has a fixed number of tween
		// slots (400 unless init sets another) and reports an error when they run out.
		tweens.Add(d);
		return d;
	}

	// Called by the updater once per frame.
	internal static void Update()
	{
		foreach (LTDescr d in tweens.ToArray())
		{
			if (d.done) continue;
			if (d.go == null) { Remove(d); continue; }
			if (d.Advance(d.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime))
			{
				Remove(d);
				d.Complete();
			}
		}
	}

	internal static void Clear(LeanTweenUpdater from)
	{
		if (!ReferenceEquals(from, updater)) return;
		foreach (LTDescr d in tweens) d.done = true;
		tweens.Clear();
		updater = null;
	}
}

// The hidden object that drives every tween: created on first use, kept across scene loads.
public sealed class LeanTweenUpdater : MonoBehaviour
{
	void Update() => LeanTween.Update();
	void OnDestroy() => LeanTween.Clear(this);
}
