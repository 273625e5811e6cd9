// Stand-in for the AdMob plug-in: there is no ad network here, so it prints what it would do.
using UnityEngine;

public class AdmobAd
{
	static readonly AdmobAd instance = new AdmobAd();

	public static AdmobAd Instance() => instance;

	public void LoadInterstitialAd(bool isHidden)
	{
		Debug.Log("AdMob: interstitial loaded");
	}

	public void ShowInterstitialAd()
	{
		Debug.Log("AdMob: interstitial shown");
	}
}
