// Stand-in for Unity Ads: no network; an ad is ready only when a test's own call (TestLoad) makes it so.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool ready, watchedToEnd;
		public static string LastPlacementShown { get; private set; }

		public static bool IsReady() => ready;

		public static void Show(string placementId) => Show(placementId, null);

		// Plays the ready ad at once: Finished when watched to the end, Skipped when closed early; Failed when none is ready.
		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = !ready ? ShowResult.Failed : watchedToEnd ? ShowResult.Finished : ShowResult.Skipped;
			if (ready) LastPlacementShown = placementId;
			ready = false;
			options?.resultCallback?.Invoke(result);
		}

		// Called only by tests: an ad becomes ready; it will be watched to the end or skipped.
		public static void TestLoad(bool watchedToEnd)
		{
			ready = true;
			Advertisement.watchedToEnd = watchedToEnd;
		}

		// Called only by tests: nothing ready, nothing shown.
		public static void TestReset() { ready = false; LastPlacementShown = null; }
	}
}
