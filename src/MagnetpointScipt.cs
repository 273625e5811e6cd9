using UnityEngine;

public class MagnetpointScipt : MonoBehaviour {

	public AudioClip  coinsound ;
	// Use this for initialization
	void Start () {
	
	}
	// Update is called once per frame
	void Update () {
	}
	/// <summary>
	/// Only objects tagged BlueGem reach the print. Gem counting happens in BlueGems.
	/// </summary>
	void OnTriggerEnter (Collider col)
	{

		if (col.gameObject.tag == "BlueGem") {
				
						print("helllo");
				

		}

	}

}
