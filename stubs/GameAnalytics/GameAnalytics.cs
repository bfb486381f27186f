// Stand-in for GameAnalytics: design events are recorded in a public list instead of being sent.
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
	public enum GAErrorSeverity { Error }

	public static class GameAnalytics
	{
		public static bool Initialized { get; private set; }
		public static readonly List<string> DesignEvents = new List<string>();

		public static void Initialize() { Initialized = true; }
		public static void NewDesignEvent(string eventName) { DesignEvents.Add(eventName); }
		public static void NewErrorEvent(GAErrorSeverity severity, string message) { }

		// Called only by tests: forget everything.
		public static void TestReset()
		{
			Initialized = false;
			DesignEvents.Clear();
		}
	}
}
