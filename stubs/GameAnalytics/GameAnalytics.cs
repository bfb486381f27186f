// Stand-in for GameAnalytics: events are recorded in public lists instead of being sent.
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
	public enum GAErrorSeverity { Error }

	public static class GameAnalytics
	{
		public static bool Initialized { get; private set; }
		public static readonly List<string> DesignEvents = new List<string>();
		public static readonly List<string> ErrorEvents = new List<string>(); // "<severity>:<message>"

		public static void Initialize() { Initialized = true; }
		public static void NewDesignEvent(string eventName) { DesignEvents.Add(eventName); }
		public static void NewErrorEvent(GAErrorSeverity severity, string message) { ErrorEvents.Add(severity + ":" + message); }

		// Called only by tests: forget everything.
		public static void TestReset()
		{
			Initialized = false;
			DesignEvents.Clear();
			ErrorEvents.Clear();
		}
	}
}
