using UnityEngine;

public class TilesScript : MonoBehaviour {

		private GameObject archer;
	// Use this for initialization
	void Start () {
				archer = GameObject.Find ("archer");
	}
	
	// Update is called once per frame
	void Update () {
				if (gameObject.transform.position.z + 20.0f < archer.transform.position.z)
						Destroy (gameObject,2.0f);
	}
}
