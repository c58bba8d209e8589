// Stand-in for the ChartBoost Android SDK, an ad service (not rebuilt): prints what it is asked.
using System;

public static class ChartBoostAndroid
{
	public static void init(string appId, string appSignature) { Console.WriteLine("ChartBoost: init " + appId + " " + appSignature); }
	public static void cacheInterstitial(string location) { Console.WriteLine("ChartBoost: cacheInterstitial " + location); }
	public static void cacheMoreApps() { Console.WriteLine("ChartBoost: cacheMoreApps"); }
	public static void showInterstitial(string location) { Console.WriteLine("ChartBoost: showInterstitial " + location); }
	public static void showMoreApps() { Console.WriteLine("ChartBoost: showMoreApps"); }
}
