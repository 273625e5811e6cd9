/*
 * Keeps the menu's music and sound toggle buttons in line with the MusicOn and SoundsOn
 * PlayerPrefs values. Start turns any value other than 1 or 2, including 0 for a key never set,
 * into 1; Update then sets each on or off button every frame, so a change made by ButtonClick
 * shows on the next frame.
 */
using UnityEngine;

public class MainManuSounds : MonoBehaviour {
	public GameObject musicon;
	public GameObject musicoff;
	
	
	public GameObject soundon;
	public GameObject soundoff;

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt("SoundsOn")==1) {
						
			
		}else if(PlayerPrefs.GetInt("SoundsOn")==2){
			
		}else{
			PlayerPrefs.SetInt("SoundsOn",1);
			}
		
		if (PlayerPrefs.GetInt("MusicOn")==1) {
			
			
		}else if(PlayerPrefs.GetInt("MusicOn")==2){
			
		}else{
			PlayerPrefs.SetInt("MusicOn",1);
		}
				        if(GoogleAnalytics.instance )
				{
						GoogleAnalytics.instance.LogScreen("Main Menu Dungeon Archer Run 1");
						
				}

	}
	
	// Update is called once per frame
	void Update () {
		if (PlayerPrefs.GetInt ("MusicOn") == 1) {
						musicon.SetActive (true);
						musicoff.SetActive (false);
				} 
		if (PlayerPrefs.GetInt ("MusicOn") == 2) {
			
			musicon.SetActive (false);
				   musicoff.SetActive (true);
		
			}
		if (PlayerPrefs.GetInt ("SoundsOn") == 1) {
			
			soundon.SetActive (true);
			soundoff.SetActive (false);
		} 
		
		if (PlayerPrefs.GetInt ("SoundsOn") == 2) {
			
			soundon.SetActive (false);
			soundoff.SetActive (true);
			
		}
	}
}
