/*
 * Drives one zombie. It walks at the player's speed, and within 5 units of the archer, while
 * speedup is off, it plays its attack and steps toward the archer. It is destroyed 2 s after
 * falling 20 units behind. A trigger with the horse kills the archer and stops the zombie; a
 * trigger with an arrow plays the zombie's death, removes its collider, and destroys both arrow
 * and zombie.
 */
using UnityEngine;
using System.Collections;

public class ZombieScript : MonoBehaviour {

		private GameObject archer;
		private player playerScript;
		public int ZombieSpeed;
		public bool stop;
		public bool archerposition;
		private HorseScript objHorse;
		private AudioSource PlayerDeathSound;
	// Use this for initialization
	void Start () {
				stop = false;
				archerposition=false;
				PlayerDeathSound=GameObject.FindGameObjectWithTag("AudioPlayerDeath").GetComponent <AudioSource> ();
				playerScript=GameObject.FindGameObjectWithTag("Spinscene").GetComponent <player> ();
				objHorse=GameObject.FindGameObjectWithTag("Horse").GetComponent <HorseScript> ();
				archer = GameObject.FindGameObjectWithTag("archer");
	}
	
	// Update is called once per frame
	void Update () {
				// stop ends walking and attacking, but the behind-check below still runs.
				if (!stop) {
						ZombieSpeed=playerScript.speed;
						animation.CrossFade ("walk1");//анимация ходьбы зомби
						if (!objHorse.speedup && Vector3.Distance (archer.transform.position, gameObject.transform.position) < 5.0f) {
								animation ["attack2"].wrapMode = WrapMode.Once;
								animation.CrossFade ("attack2");
								gameObject.transform.LookAt (archer.transform);
								gameObject.transform.Translate (0, 0, ZombieSpeed * Time.deltaTime);
						}

				}
				if (gameObject.transform.position.z + 20.0f < archer.transform.position.z)
						Destroy (gameObject,2.0f);
	}

		IEnumerator  waitZombieFalldown(float wait) {
				yield return new WaitForSeconds(wait);
				gameObject.transform.LookAt (archer.transform);
				gameObject.transform.Translate (0, 0, ZombieSpeed * Time.deltaTime);
				animation ["idlebreak"].wrapMode = WrapMode.Loop;
				animation.Play ("idlebreak");
		}


		void OnTriggerEnter (Collider col) {
				// Ignored once stopped or during speedup, so the horse hit counts only once.
				if (!stop && !objHorse.speedup && col.gameObject.tag == "Horse") {
						stop = true;
						StartCoroutine(waitZombieFalldown(1.5f));
						archer.transform.parent = null;
						playerScript.ArcherDie=true;
						PlayerDeathSound.Play();
						archer.animation ["die2"].wrapMode = WrapMode.ClampForever;
						archer.animation.Play("die2");
				}
		if(col.gameObject.tag == "Arrow"){
						stop = true;
						ZombieSpeed=0;
						// Removing the collider prevents further trigger hits while the 1.7 s
						// death plays.
						Destroy(gameObject.GetComponent<BoxCollider>());
						animation ["die"].wrapMode = WrapMode.Once;
						animation ["die"].layer = 1;
						animation ["die"].speed=0.6f;//скорость анимации смерти зомби
						animation.Play ("die", PlayMode.StopAll);
						print("zombie");
						Destroy(col.gameObject);
						Destroy(gameObject,1.7f);
				}
		}
}
