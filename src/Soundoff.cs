using UnityEngine;

public class Soundoff : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
				if(PlayerPrefs.GetInt("SoundsOn")==1){
						gameObject.GetComponent<AudioSource>().enabled=true;
				}
				if(PlayerPrefs.GetInt("SoundsOn")==2){
						gameObject.GetComponent<AudioSource>().enabled=false;
				}

	}
}
