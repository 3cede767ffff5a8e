// Stand-in for the AppLovin ads plug-in: no ads here, an interstitial asked for is printed.
using UnityEngine;

public static class AppLovin
{
	public static void ShowInterstitial() { Debug.Log("AppLovin: interstitial asked for"); }
}
