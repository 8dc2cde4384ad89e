// Stand-in for the Flurry Android analytics plugin (not rebuilt): nothing is sent; it prints
// "[analytics] ..." for the session start and each event.
using UnityEngine;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey) { Host.Print("[analytics] session started for " + apiKey); }

	public static void logEvent(string eventName) { Host.Print("[analytics] " + eventName); }
}
