// The start of Tank.io: builds the arena (Arena.cs) and plays it from commands on standard input,
// standing in for the player's finger and the screen's buttons.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
	static PointerEventData finger;   // the finger held on the ControlZone, if any

	public static int Main()
	{
		Host.LoadScene(Arena.Build);
		Host.Step(1);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// A null separator splits on any whitespace. Empty entries are dropped, so extra
			// spaces are ignored.
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			switch (w[0])
			{
				case "play": Arena.Game.StartSession(); Host.Step(1); break;
				// When the numbers do not parse, the guard fails and the line falls through to the
				// unknown-command message.
				case "drag" when Nums(w, 2): Drag(new Vector2(Num(w, 1), Num(w, 2))); Host.Step(1); break;
				case "release": Release(); break;
				case "missile":
					if (Arena.FireButton.isActiveAndEnabled) Arena.FireButton.FireMissile();
					else Console.WriteLine("(the missile button is not on screen)");
					Host.Step(1);
					break;
				// Steps run at 60 per second. "wait 0.5" gives ceil(30 - 0.001) = 30, and the
				// small offset stops float error from adding a step.
				case "wait" when Nums(w, 1): Host.Step(Mathf.CeilToInt(Num(w, 1) * 60 - 0.001f)); break;
				case "state": State(); break;
				default: Console.WriteLine("unknown command: " + line + " (play, drag DX DY, release, missile, wait SECONDS, state)"); break;
			}
		}
		// Lifts any held finger so the tank stops being steered after the input ends.
		Release();
		// Runs until the session ends, capped at 60 * (SessionTime + 10) steps, which is 4200 for
		// the arena's 60 s.
		for (int i = 0; Arena.Game.InGame && i < 60 * (Arena.Game.SessionTime + 10); i++) Host.Step(1);
		Host.Step(30);
		if (Arena.Game.CurrentGameState == IOGameState.MAIN_MENU) Console.WriteLine("No session was played (the input has no play command).");
		else Results();
		if (Host.Exceptions.Count > 0) Console.WriteLine(Host.Exceptions.Count + " script exceptions (see the log)");
		// Any script exception makes the exit code 1.
		return Host.Exceptions.Count > 0 ? 1 : 0;
	}

	static void Results()
	{
		Console.WriteLine("Session over: " + Shown());
		if (Shown() == UIPanelName.IO_DEAD.ToString()) Console.WriteLine("  " + Arena.KilledByText.text);
		var rows = Arena.Leaderboard.ResultDisplayers.Where(r => r.gameObject.activeSelf).ToList();
		foreach (var r in rows)
			Console.WriteLine("  #" + (r.RankDisplayer.gameObject.activeSelf ? r.RankDisplayer.text : "-") + " " + r.PlayerNameDisplayer.text.PadRight(16) + " " + r.ScoreDisplayer.text.PadLeft(5)
				+ (r.DeadDisplayerGO.activeSelf ? "  (dead)" : ""));
		if (rows.Count > 0) Console.WriteLine("Winner: " + rows[0].PlayerNameDisplayer.text + " with " + rows[0].ScoreDisplayer.text + " points");
	}

	/// <summary>
	/// A missing argument reads as 0. Parse is reached only after Nums has accepted the text.
	/// </summary>
	static float Num(string[] w, int i) => w.Length > i ? float.Parse(w[i], CultureInfo.InvariantCulture) : 0f;
	/// <summary>
	/// Take(n) stops at the arguments present, so "drag 5" passes, and Num then reads DY as 0.
	/// </summary>
	static bool Nums(string[] w, int n) => w.Skip(1).Take(n).All(a => float.TryParse(a, CultureInfo.InvariantCulture, out _)); // else the line is an unknown command

	// Finger down on the ControlZone (only while it is on screen), then moved by d pixels from where it went down.
	// As with Unity's event system, OnDrag comes only when the finger moves; held still, the tank keeps moving.
	static void Drag(Vector2 d)
	{
		if (!Arena.Control.isActiveAndEnabled) { Console.WriteLine("(the ControlZone is not on screen)"); return; }
		if (finger == null)
		{
			// The press lands at (540, 600), inside the 1080 by 1920 ControlZone.
			var down = new Vector2(540, 600);
			finger = new PointerEventData(EventSystem.current) { position = down, pressPosition = down };
			Arena.Control.OnPointerDown(finger);
			Arena.Control.OnBeginDrag(finger);
		}
		// Each drag is measured from the press point, not from the last drag. Delta carries only
		// the change since the previous position.
		Vector2 to = finger.pressPosition + d;
		finger.delta = to - finger.position;
		finger.position = to;
		finger.dragging = true;
		Arena.Control.OnDrag(finger);
	}

	static void Release()
	{
		if (finger == null) return;
		Arena.Control.OnEndDrag(finger);
		Arena.Control.OnPointerUp(finger);
		finger = null;
	}

	/// <summary>
	/// Reports the first active panel in UIController's list, or "none" when no panel is shown.
	/// </summary>
	static string Shown() => Arena.UI.Panels.Where(p => p.gameObject.activeSelf).Select(p => p.PanelName.ToString()).FirstOrDefault() ?? "none";

	static void State()
	{
		Console.WriteLine("panel " + Shown() + ", " + Arena.Game.RemainingSessionTime.ToString("0.0", CultureInfo.InvariantCulture) + " s left");
		foreach (IOPlayer p in Arena.Game.PlayersInGame)
			Console.WriteLine("  " + p.PlayerName.PadRight(16) + " score " + p.CurrentScore.ToString().PadLeft(4) + "  rank " + p.CurrentRank
				+ "  level " + p.ControlledTank.CurrentLevel + "  " + (p.IsAlive ? "alive" : "dead"));
	}
}
