// Stand-in for LeanTween's LTDescr: one tween (target, ease, delay, loops, callbacks) and its Robert-Penner style ease curves.
using System;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
	internal enum Kind { Scale, ScaleZ, Move, MoveLocal, MoveLocalX, MoveLocalY, MoveLocalZ, Rotate, RotateLocal, RotateZ, RotateAround, Alpha, Color, Value }

	public int id { get; private set; }
	internal readonly GameObject go;
	readonly Kind kind;
	readonly float duration;
	internal Vector3 from, to, axis;
	Color fromColor;
	internal Color toColor;
	Quaternion fromRotation;
	internal Action<float> onUpdate;
	Action onComplete;
	Action<object> onCompleteObject;
	LeanTweenType ease = LeanTweenType.linear, loopType = LeanTweenType.once;
	int loopCount;
	float delay, passed;
	bool started, backwards;
	internal bool paused, done, ignoreTimeScale;

	internal LTDescr(int id, GameObject go, Kind kind, Vector3 to, float duration)
	{
		this.id = id;
		this.go = go;
		this.kind = kind;
		this.to = to;
		this.duration = duration;
	}

	public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
	public LTDescr setEaseOutBack() => setEase(LeanTweenType.easeOutBack);
	public LTDescr setEaseOutSine() => setEase(LeanTweenType.easeOutSine);
	public LTDescr setEaseInOutSine() => setEase(LeanTweenType.easeInOutSine);
	public LTDescr setDelay(float seconds) { delay = seconds; return this; }
	public LTDescr setIgnoreTimeScale(bool ignore) { ignoreTimeScale = ignore; return this; }
	public LTDescr setOnComplete(Action action) { onComplete = action; return this; }
	public LTDescr setOnComplete(Action<object> action) { onCompleteObject = action; return this; }

	// n >= 1: n round trips then complete; none, 0 or -1: forever.
	public LTDescr setLoopPingPong() => setLoopPingPong(-1);
	public LTDescr setLoopPingPong(int loops)
	{
		loopType = LeanTweenType.pingPong;
		loopCount = loops > 0 ? loops * 2 : -1;
		return this;
	}

	// n >= 1: plays n times then completes; 0 or -1: restarts forever.
	public LTDescr setLoopClamp(int loops)
	{
		loopType = LeanTweenType.clamp;
		loopCount = loops > 0 ? loops : -1;
		return this;
	}

	// n > 1: plays n times; 0 or 1: once; negative: forever.
	public LTDescr setRepeat(int repeat)
	{
		if (repeat == 0 || repeat == 1) { loopType = LeanTweenType.once; loopCount = 0; }
		else setLoopClamp(repeat);
		return this;
	}

	// Advances by dt seconds; true when the tween has finished.
	internal bool Advance(float dt)
	{
		if (paused) return false;
		if (delay > 0)
		{
			delay -= dt;
			if (delay > 0) return false;
			dt = -delay;
			delay = 0;
		}
		if (!started) { started = true; Begin(); }
		passed += dt;
		bool legDone = passed >= duration;
		float t = legDone || duration <= 0 ? 1 : passed / duration;
		Apply(Ease(ease, backwards ? 1 - t : t));
		if (!legDone) return false;
		if (loopType == LeanTweenType.once || loopCount == 1) return true;
		if (loopCount > 1) loopCount--;
		passed = 0;
		if (loopType == LeanTweenType.pingPong) backwards = !backwards;
		return false;
	}

	internal void Complete()
	{
		onComplete?.Invoke();
		onCompleteObject?.Invoke(null);
	}

	// Start values are read when the tween starts (after its delay), as LeanTween does.
	void Begin()
	{
		Transform tr = go.transform;
		switch (kind)
		{
			case Kind.Scale: from = tr.localScale; break;
			case Kind.ScaleZ: from.x = tr.localScale.z; break;
			case Kind.Move: from = tr.position; break;
			case Kind.MoveLocal: from = tr.localPosition; break;
			case Kind.MoveLocalX: from.x = tr.localPosition.x; break;
			case Kind.MoveLocalY: from.x = tr.localPosition.y; break;
			case Kind.MoveLocalZ: from.x = tr.localPosition.z; break;
			case Kind.Rotate: from = tr.eulerAngles; to = Closest(from, to); break;
			case Kind.RotateLocal: from = tr.localEulerAngles; to = Closest(from, to); break;
			case Kind.RotateZ: from.x = tr.eulerAngles.z; to.x = Closest(from.x, to.x); break;
			case Kind.RotateAround: fromRotation = tr.localRotation; break;
			case Kind.Alpha: from.x = GetColor().a; break;
			case Kind.Color: fromColor = GetColor(); break;
		}
	}

	void Apply(float e)
	{
		Transform tr = go.transform;
		Vector3 v = from + (to - from) * e;
		float x = v.x;
		switch (kind)
		{
			case Kind.Scale: tr.localScale = v; break;
			case Kind.ScaleZ: { Vector3 s = tr.localScale; s.z = x; tr.localScale = s; break; }
			case Kind.Move: tr.position = v; break;
			case Kind.MoveLocal: tr.localPosition = v; break;
			case Kind.MoveLocalX: { Vector3 p = tr.localPosition; p.x = x; tr.localPosition = p; break; }
			case Kind.MoveLocalY: { Vector3 p = tr.localPosition; p.y = x; tr.localPosition = p; break; }
			case Kind.MoveLocalZ: { Vector3 p = tr.localPosition; p.z = x; tr.localPosition = p; break; }
			case Kind.Rotate: tr.eulerAngles = v; break;
			case Kind.RotateLocal: tr.localEulerAngles = v; break;
			case Kind.RotateZ: { Vector3 r = tr.eulerAngles; r.z = x; tr.eulerAngles = r; break; }
			case Kind.RotateAround: tr.localRotation = fromRotation * Quaternion.AngleAxis(x, axis); break;
			case Kind.Alpha: { Color c = GetColor(); c.a = x; SetColor(c); break; }
			case Kind.Color:
				SetColor(new Color(fromColor.r + (toColor.r - fromColor.r) * e, fromColor.g + (toColor.g - fromColor.g) * e,
					fromColor.b + (toColor.b - fromColor.b) * e, fromColor.a + (toColor.a - fromColor.a) * e));
				break;
			case Kind.Value: onUpdate?.Invoke(x); break;
		}
	}

	// Colour target: the UI Graphic if the object has one, else its renderer's material.
	Color GetColor()
	{
		Graphic g = go.GetComponent<Graphic>();
		if (g != null) return g.color;
		Renderer r = go.GetComponent<Renderer>();
		return r != null ? r.material.color : Color.white;
	}

	void SetColor(Color c)
	{
		Graphic g = go.GetComponent<Graphic>();
		if (g != null) { g.color = c; return; }
		Renderer r = go.GetComponent<Renderer>();
		if (r != null) r.material.color = c;
	}

	static float Closest(float from, float to) => from + ((to - from) % 360f + 540f) % 360f - 180f;
	static Vector3 Closest(Vector3 from, Vector3 to) => new Vector3(Closest(from.x, to.x), Closest(from.y, to.y), Closest(from.z, to.z));

	const float Back = 1.70158f;
	const float HalfPi = (float)(Math.PI / 2);

	internal static float Ease(LeanTweenType type, float t)
	{
		switch (type)
		{
			case LeanTweenType.easeOutQuad: return t * (2 - t);
			case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
			case LeanTweenType.easeOutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
			case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
			case LeanTweenType.easeOutSine: return (float)Math.Sin(t * HalfPi);
			case LeanTweenType.easeInOutSine: return (1 - (float)Math.Cos(t * Math.PI)) / 2;
			case LeanTweenType.easeInExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
			case LeanTweenType.easeOutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
			case LeanTweenType.easeInBack: return t * t * ((Back + 1) * t - Back);
			case LeanTweenType.easeOutBack: return 1 - Ease(LeanTweenType.easeInBack, 1 - t);
			case LeanTweenType.easeInBounce: return 1 - Bounce(1 - t);
			case LeanTweenType.easeOutBounce: return Bounce(t);
			case LeanTweenType.easeInOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2;
			default: return t;
		}
	}

	// Four parabolic hops of shrinking height, landing on 1.
	static float Bounce(float t)
	{
		const float n = 7.5625f, d = 2.75f;
		if (t < 1 / d) return n * t * t;
		if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
		t -= 2.625f / d;
		return n * t * t + 0.984375f;
	}
}
