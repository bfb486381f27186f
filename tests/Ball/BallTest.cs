using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// Scene-building and input helpers shared by the ball, physics and control game tests.
public abstract class BallTest : HostTest
{
	protected static GameObject Go(string name, Transform parent = null, Vector3 pos = default, params Type[] types)
	{
		var go = new GameObject(name, types);
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = pos;
		return go;
	}

	protected static T Add<T>(string name, Transform parent = null, Vector3 pos = default) where T : Component
		=> Go(name, parent, pos).AddComponent<T>();

	// Prefabs live under an inactive holder: no part of the scene, their clones active.
	protected static Transform Prefabs() { var go = new GameObject("Prefabs"); go.SetActive(false); return go.transform; }

	protected static Camera MainCamera(Vector3 pos = default)
	{
		var cam = Add<Camera>("Main Camera", null, pos);
		cam.tag = "MainCamera";
		return cam;
	}

	protected static PointerEventData Ptr(float x, float y, float dx = 0, float dy = 0)
		=> new PointerEventData(null) { position = new Vector2(x, y), pressPosition = new Vector2(x, y), delta = new Vector2(dx, dy) };

	// A finger put down on a control zone, moved, then lifted, through the handlers the event system calls.
	protected static void Press(object zone, float x, float y)
	{
		(zone as IPointerDownHandler)?.OnPointerDown(Ptr(x, y));
		(zone as IBeginDragHandler)?.OnBeginDrag(Ptr(x, y));
	}

	protected static void Move(object zone, float x, float y, float dx = 0, float dy = 0) => ((IDragHandler)zone).OnDrag(Ptr(x, y, dx, dy));

	protected static void Lift(object zone, float x, float y)
	{
		(zone as IEndDragHandler)?.OnEndDrag(Ptr(x, y));
		(zone as IPointerUpHandler)?.OnPointerUp(Ptr(x, y));
	}

	protected static void Swipe(object zone, float x0, float y0, float x1, float y1)
	{
		Press(zone, x0, y0);
		Move(zone, x1, y1, x1 - x0, y1 - y0);
		Lift(zone, x1, y1);
	}

	// The framework's game loop (GameManager with its panels, ads manager) that the runner and slingshot scenes use.
	protected static GameManager GameLoop()
	{
		Add<MonetizationManager>("Monetization").ActivateAds = true;
		var ui = Add<UIController>("UI");
		foreach (UIPanelName n in new[] { UIPanelName.TITLE_SCREEN, UIPanelName.GAMEPLAY, UIPanelName.ASK_REVIVE, UIPanelName.GAME_OVER })
			Add<UIPanel>(n.ToString(), ui.transform).PanelName = n;
		return Add<GameManager>("GameManager");
	}

	protected static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"expected {expected}, got {actual}");

	protected static bool Shown(UIPanelName n) => UIController.Instance.GetPanel(n).gameObject.activeSelf;
}
