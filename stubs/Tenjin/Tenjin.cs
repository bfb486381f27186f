// Stand-in for the Tenjin SDK: connections and events are recorded instead of being sent.
using System.Collections.Generic;

public class BaseTenjin
{
	public readonly string ApiKey;
	public bool Connected { get; private set; }

	internal BaseTenjin(string apiKey) { ApiKey = apiKey; }

	public void Connect() { Connected = true; }
	public void SendEvent(string eventName) { Tenjin.Events.Add(eventName); }
}

public static class Tenjin
{
	static readonly Dictionary<string, BaseTenjin> instances = new Dictionary<string, BaseTenjin>();

	// Every event sent through any instance, in order.
	public static readonly List<string> Events = new List<string>();

	// One instance per API key.
	public static BaseTenjin getInstance(string apiKey)
	{
		string key = apiKey ?? "";
		if (!instances.TryGetValue(key, out BaseTenjin t)) instances[key] = t = new BaseTenjin(key);
		return t;
	}

	// Called only by tests: forget instances and events.
	public static void TestReset()
	{
		instances.Clear();
		Events.Clear();
	}
}
