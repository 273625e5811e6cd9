using UnityEngine;

public class PauseScript : MonoBehaviour {

		public GameObject GameControl;
		public GameObject PauseButton;
		// Use this for initialization
		void Start () {
	
		}
	
		// Update is called once per frame
		void Update () {
	
		}

		void PauseFunction(){
				Time.timeScale=0.0f;
				GameControl.SetActive(false);
				PauseButton.SetActive(true);
		}
}
