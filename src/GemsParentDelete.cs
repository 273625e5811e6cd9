using UnityEngine;

public class GemsParentDelete : MonoBehaviour {
		private GameObject  archer;
	// Use this for initialization
	void Start () {
	 archer = GameObject.FindGameObjectWithTag ("archer");
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if (Vector3.Distance (transform.position, archer.transform.position) < 5) {
						// Removes the gem group 2 s after the archer comes within 5 units.
						Destroy (this.gameObject, 2f);
				}
	}
}
