using UnityEngine;

public class TilesCreates : MonoBehaviour {
		private PathGeneration ObjPathGeneration;
		// Use this for initialization
		void Start () {
				ObjPathGeneration = GameObject.Find ("General Script").GetComponent<PathGeneration> ();
		}
	
		// Update is called once per frame
		void Update () {
				if (Vector3.Distance (transform.position, ObjPathGeneration.CurrentTile.transform.position) < 100.0f) {
						ObjPathGeneration.NextTile = true;

				}
		}
}
