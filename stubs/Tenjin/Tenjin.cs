// Stand-in for the Tenjin SDK: connections are recorded; nothing is sent.
using System.Collections.Generic;

public class BaseTenjin
{
	public bool Connected { get; private set; }

	public void Connect() { Connected = true; }
	public void SendEvent(string eventName) { }
}

public static class Tenjin
{
	static readonly Dictionary<string, BaseTenjin> instances = new Dictionary<string, BaseTenjin>();

	// One instance per API key.
	public static BaseTenjin getInstance(string apiKey)
	{
		string key = apiKey ?? "";
		if (!instances.TryGetValue(key, out BaseTenjin t)) instances[key] = t = new BaseTenjin();
		return t;
	}

	// Called only by tests: forget instances.
	public static void TestReset()
	{
		instances.Clear();
	}
}
