/*
 * Handles menu and in-game button presses: scene changes, pausing through Time.timeScale, showing
 * ads, and storing music and sound choices in PlayerPrefs as 1 or 2, the values MainManuSounds
 * reads to pick which toggle button to show. Start preloads an AdMob interstitial and initializes
 * Unity Ads where the platform supports it.
 */
using UnityEngine;

public class ButtonClick : MonoBehaviour {

	public  GameObject GameControl;
	public GameObject PauseButton;
	public GameObject musicon;
	public GameObject musicoff;
	
	public GameObject soundon;
	public GameObject soundoff;
	public GameObject saveme;
	// Use this for initialization
	void Start () {
		 
		AdmobAd.Instance().LoadInterstitialAd(true);

		// unity Ad
		if (UnityEngine.Advertisements.Advertisement.isSupported)
		{
			//Initialize the Ads service.
			//
			// Parameter #1 is the Game ID (either Android or iOS depending on the platform you're targeting).
			//
			// Parameter #2 is whether you want to run in test mode or not (test ads will be displayed).
			UnityEngine.Advertisements.Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		}
		else
		{
			Debug.Log("Platform not supported");
		}
	}







	// admobAndStuff
	public  void AdmobInterstitialAds()
	{
		// Shows the preloaded interstitial, then loads the next one so the following call has an
		// ad ready.
		AdmobAd.Instance().ShowInterstitialAd();
		AdmobAd.Instance().LoadInterstitialAd(true);
	}







	#region Unity Ads Methods


	public void UnityAdsVideoShow()
	{
		// Falls back to an AdMob interstitial when no Unity Ads video is ready.
		if (UnityEngine.Advertisements.Advertisement.isReady(null)) {
			UnityEngine.Advertisements.Advertisement.Show (null, null);
				} else {
			AdmobAd.Instance().ShowInterstitialAd ();
			AdmobAd.Instance().LoadInterstitialAd (true);
				}		
	}
	





	#endregion







	// Update is called once per frame
	void Update () {
	
	}

	public void Play()
	{
		if(GoogleAnalytics.instance )
		{
			GoogleAnalytics.instance.LogScreen("Main Menu Dungeon Archer Run 1");
			
		}

		Application.LoadLevel("ArcharRun");
	}
	public void Share()
	{
	}

	public void pause()
	{
		// Setting timeScale to 0 freezes time-scaled movement and WaitForSeconds timers; Resume
		// and Replay set it back to 1, which matters because timeScale carries over a scene load.
		Time.timeScale=0;
		GameControl.SetActive (false);
		PauseButton.SetActive (true);
		saveme.SetActive (false);
	}
	public void MainMenu()
	{
		AdmobInterstitialAds ();
		// Loads the scene one build index below the current one, so the menu scene must sit
		// directly before this one in the build order.
		Application.LoadLevel (Application.loadedLevel - 1);
	}
	public void Menu()
	{
		UnityAdsVideoShow ();
		Application.LoadLevel (Application.loadedLevel - 1);
	}
	public void Replay()
	{
		UnityAdsVideoShow ();
		Time.timeScale=1;
		Application.LoadLevel ("ArcharRun");
	}
	public void Resume()
	{
		Time.timeScale=1;
		GameControl.SetActive (true);
		PauseButton.SetActive (false);
	}

	public void MoreGames()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=PRIROTOR%20APPS%20%26%20GAMES&hl=en");
	}
	public void MusicOn()
	{
		AdmobInterstitialAds ();
				musicon.SetActive (false);
				musicoff.SetActive (true);
		        // 2 is the value MainManuSounds maps to showing musicoff; MusicOff writes 1 for
		        // the opposite state.
		        PlayerPrefs.SetInt("MusicOn",2);
		
	}
	public void MusicOff()
	{
		
				musicon.SetActive (true);
				musicoff.SetActive (false);
		PlayerPrefs.SetInt("MusicOn",1);
		
	}
	public void SoundOn()
	{
		AdmobInterstitialAds ();
				soundon.SetActive (false);
				soundoff.SetActive (true);
		// Same 1 and 2 scheme, under the SoundsOn key.
		PlayerPrefs.SetInt("SoundsOn",2);
	}
	public void SoundOff()
	{
				soundon.SetActive (true);
				soundoff.SetActive (false);
		PlayerPrefs.SetInt("SoundsOn",1);
	}
	public void No()
	{
		AdmobInterstitialAds ();
		// Reloads the current scene from its start.
		Application.LoadLevel (Application.loadedLevel);
	}
	public void Yes()
	{
		Application.Quit ();
	}
	public void RateUs()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.prirotor.dungeon.archer.run");
	}
	public void DAR2()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.prirotor.dungeon.archer.run2");
	}

	/// <summary>
	/// Chooses its action by this GameObject's name; the sound flags it writes use the separate key
	/// "Sound" with 0 and 1, not the SoundsOn key above.
	/// </summary>
	void OnClick()
	{
		if (gameObject.name == "SoundOff") {
						PlayerPrefs.SetInt ("Sound", 1);
				}
		if (gameObject.name == "SoundOn") {
			PlayerPrefs.SetInt ("Sound", 0);
		}
		if (gameObject.name == "Yes") {
						Application.Quit ();
				}
		if (gameObject.name == "No") {
						Application.LoadLevel (Application.loadedLevel);
				}
		
		if (gameObject.name == "RateUs") {
						Application.OpenURL ("https://play.google.com/store/apps/details?id=com.prirotor.dungeon.archer.run");
				}		
		if (gameObject.name == "Share") {

				
				}
		
		if (gameObject.name == "MoreGame") {
						Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
				}
		
		if (gameObject.name == "Shop") {
		}
		
		}		
}
