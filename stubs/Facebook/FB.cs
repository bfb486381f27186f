// Stand-in for the Facebook SDK: Init marks it initialized and calls back; app activations are counted.
namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);

	public static class FB
	{
		static HideUnityDelegate onHideUnity;

		public static bool IsInitialized { get; private set; }
		public static int ActivateAppCount { get; private set; }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
		{
			IsInitialized = true;
			FB.onHideUnity = onHideUnity;
			onInitComplete?.Invoke();
		}

		public static void ActivateApp() { ActivateAppCount++; }

		// Called only by tests: the SDK hides (false) or shows (true) the game, as its own dialogs do.
		public static void TestSetGameShown(bool isGameShown) { onHideUnity?.Invoke(isGameShown); }

		// Called only by tests: back to not initialized.
		public static void TestReset()
		{
			IsInitialized = false;
			ActivateAppCount = 0;
			onHideUnity = null;
		}
	}
}
