// Stands in for the interstitial compatibility plugin that readies the phone's screen before an ad: logged only.
using UnityEngine;

public static class InterstitialCompatibilityPlugin
{
	public static void InterstitialCompat() { Debug.Log("InterstitialCompat"); }
}
