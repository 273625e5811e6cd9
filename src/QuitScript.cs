/*
 * Start preloads an interstitial ad and sets timeScale back to 1. Pressing Escape shows that ad,
 * loads the next one, and swaps ui for quitUI.
 */
using UnityEngine;

public class QuitScript : MonoBehaviour {

		public GameObject ui;
		public GameObject quitUI;
		// Use this for initialization
		void Start () {
			AdmobAd.Instance().LoadInterstitialAd(true);
			Time.timeScale=1.0f;
		}
	
		// Update is called once per frame
		void Update () {
				if(Input.GetKeyDown(KeyCode.Escape)){
					AdmobInterstitialAds();
						ui.SetActive (false);
						quitUI.SetActive (true);
				}
		}	
		
		public void AdmobInterstitialAds()
		{
			
			AdmobAd.Instance().ShowInterstitialAd();
			AdmobAd.Instance().LoadInterstitialAd(true);
		}
}
