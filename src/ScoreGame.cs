/*
 * Keeps the run's score, gem and key counters, drives the score multiplier, and runs the
 * continue-after-death flow. Score comes from distance: once a second, SecondScore becomes the
 * whole-unit z advance of the Spinscene object since the previous second, times X2. Every 0.1 s
 * while the horse is alive, that value is added to Score. Keys persist in PlayerPrefs and start at
 * 2; SaveMeFunction spends one to resume, and with none left the game freezes and the dead screen
 * shows.
 */
using UnityEngine;
using System.Collections;

public class ScoreGame : MonoBehaviour {
//scripts
	public GameObject GameControl;
	public GameObject DeadControl;
		public GameObject GX1;
		public GameObject GX2;
		public UILabel keylabel;
		public GameObject SaveMebtn;
//variables
		private GameObject SpinScene;
		private HorseScript horseScript;
		public bool SaveMe;
		public bool temp;
		public bool SaveMeButtonFalse;
		public int Score=0;
		public int gems=0;
		private int PrevoiusSecondScore=0;
		public int SecondScore=0;
		public bool MultiplierBoost;//включить буфер
			private bool SaveMeButton;
		public int MultiplierBooster;
		public UILabel Scorelable;
		public UILabel Gemslable;
		public UILabel Scorelbl;
		public UILabel Gemslbl;
		private float second = 1.0f;
		private float X2second = 1.0f;
		private float Scoresecond = 0.1f;
		public bool multiplier2;
		private bool multiplierTimer;
		public int X2;
		public int X2sec;
		public int keysss;
		// Use this for initialization
		void Start () {
				Score = 0;
				gems = 0;
			if (PlayerPrefs.HasKey ("keys")) {
						
				} else {
						PlayerPrefs.SetInt ("keys", 2);
				}
				SaveMeButtonFalse = false;
				SaveMe = false;
				temp = false;
				horseScript = GameObject.FindGameObjectWithTag ("Horse").GetComponent<HorseScript> ();
				SpinScene = GameObject.FindGameObjectWithTag ("Spinscene");
				MultiplierBooster = 1;
				X2 = 1;
			if (GoogleAnalytics.instance) {
				GoogleAnalytics.instance.LogScreen ("Game Play Dungeon Archer Run 1");
			}
		}
	
		// Update is called once per frame
		void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
				Application.LoadLevel("MainManu");
		}
				// A boost sets X2 to 5 outright, replacing any current value.
				if (MultiplierBoost) {
						MultiplierBooster = 5;
						X2 = 0;
						X2 = X2 + MultiplierBooster;
						MultiplierBoost = false;
				}
				// Doubling: X2 doubles and X2sec counts up once per second. When the count passes
				// 10, after about 11 seconds, X2 is halved and the count resets, so 1 goes to 2
				// and back to 1.
				if (multiplier2) {
						multiplierTimer = true;
						X2second = Time.time + 1.0f;
						multiplier2 = false;
						X2 *= 2;
						
				}
				if (second <= Time.time) {
						second = Time.time + 1.0f;
						// Example: z went from 100 to 130 with X2 = 2, so SecondScore is 60 and
						// Score gains 60 ten times, 600 in all, over the next second.
						SecondScore = (int)(SpinScene.transform.position.z) - PrevoiusSecondScore;
						SecondScore = SecondScore * X2;
						PrevoiusSecondScore = (int)(SpinScene.transform.position.z);
				}
				if (Scoresecond < Time.time && !horseScript.Die) {
						Scoresecond = Time.time + 0.1f;
						Score += SecondScore;
				}
				if (multiplierTimer && X2second <= Time.time) {
						X2sec++;
						X2second = Time.time + 1.0f;
				}
				if (X2sec > 10) {
						multiplierTimer = false;
						X2 = X2 / 2;
						X2sec = 0;
				}
				Scorelable.text = Score.ToString ();
				Gemslbl.text = gems.ToString ();
				Scorelbl.text = Score.ToString ();
				Gemslable.text = gems.ToString ();
				keysss = PlayerPrefs.GetInt ("keys");
				keylabel.text = keysss.ToString ();
				// While dead, each frame starts another one-second wait. Once one ends, the button
				// shows and a 4 s timer runs, which freezes the game unless SaveMe or temp was set
				// in the meantime.
				if (horseScript.Die && !SaveMeButtonFalse) {
						StartCoroutine (SaveMeWait (1.0f));
						if (SaveMeButton) {
								SaveMebtn.SetActive (true);
								StartCoroutine (SaveMeButtonTimer (4.0f));		
								temp = false;
						}
				}

				if (X2 == 1) {
						GX1.SetActive (true);
						GX2.SetActive (false);
				}
				if (X2 == 2) {
						GX2.SetActive (true);
						GX1.SetActive (false);
				}
		}

	
		IEnumerator SaveMeWait(float wait) {
				yield return new WaitForSeconds(wait);
				SaveMeButton=true;
		}


		IEnumerator SaveMeButtonTimer(float wait) {
				yield return new WaitForSeconds(wait);
				if (!SaveMe && !temp) {
						SaveMeButtonFalse = true;
						SaveMebtn.SetActive (false);
						Time.timeScale = 0f;
						GameControl.SetActive(false);
						DeadControl.SetActive(true);
						SaveMebtn.SetActive (false);
				}

		}

		public void SaveMeFunction(){
				if (PlayerPrefs.GetInt ("keys") > 0) {
						Time.timeScale = 1.0f;
						GameControl.SetActive (true);
						SaveMebtn.SetActive (false);
						DeadControl.SetActive (false);
						PlayerPrefs.SetInt ("keys", PlayerPrefs.GetInt ("keys")-1);
						// Stopping coroutines cancels the pending 4 s timers. Resetting
						// PrevoiusSecondScore to the horse's recorded position makes the next
						// per-second delta start from there.
						StopAllCoroutines ();
						PrevoiusSecondScore = (int)(horseScript.SpinSceneposition.z);
						SaveMe = true;
						temp = true;
						SaveMeButton = false;
				} else {
						StartCoroutine (SaveMeButtonTimer (4.0f));
						SaveMeButtonFalse = true;
						SaveMebtn.SetActive (false);
						Time.timeScale = 0f;
						temp = false;
						GameControl.SetActive(false);
						DeadControl.SetActive(true);
						SaveMebtn.SetActive (false);
				}
		}
}
