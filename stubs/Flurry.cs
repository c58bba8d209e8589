// Stand-in for the Flurry Android SDK, an analytics service (not rebuilt): prints what it is asked.
using System;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey) { Console.WriteLine("Flurry: onStartSession " + apiKey); }
	public static void onEndSession() { Console.WriteLine("Flurry: onEndSession"); }
}
