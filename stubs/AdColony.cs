// Stand-in for the AdColony SDK, a video ad service (not rebuilt): prints what it is asked.
using System;

public static class AdColony
{
	// no ad network is reachable here; only a test sets this
	public static bool videoAvailable;

	public static void Configure(string version, string appId, string zoneId) { Console.WriteLine("AdColony: Configure " + version + " " + appId + " " + zoneId); }
	public static bool IsVideoAvailable() { return videoAvailable; }
	public static void ShowVideoAd() { Console.WriteLine("AdColony: ShowVideoAd"); }
}
