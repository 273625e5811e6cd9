/*
 * Controls the horse's collider, death and pickups. While the player is airborne the box collider
 * is raised and a coroutine lowers it again; ground tiles mark the player grounded again. Hurdle
 * and zombie triggers kill the horse unless a speed-up is active, and Update revives it when
 * ScoreGame.SaveMe is set. Magnet, key, speed-up and multiplier pickups flip flags read by other
 * scripts.
 */
using UnityEngine;
using System.Collections;

public class HorseScript : MonoBehaviour {
	public bool Die;
    private player playerScript;
	private BoxCollider boxCollider;
	public  Collider[] neighbourcol; 
	public GameObject archer;
	public bool speedup;// checks in other script because of speedup in less collider sites
	public bool Headstart;
	public bool magnet;
	private bool magnettimer;	private ScoreGame ScoreGameScript;
	private int magnets;
	/// <summary>
	/// Player position saved on death; revival moves the player back here.
	/// </summary>
	public Vector3 SpinSceneposition;
		
	AudioSource HorseRunningSound;
	AudioSource PlayerDeathSound;
	
	
	public AudioClip SpeedSound ;
	
	public AudioClip magnetsound ;
	
	public AudioClip Multipliersound ;

	void Start () {
	
		Die = false;
		HorseRunningSound=GameObject.FindGameObjectWithTag("AudioHorseRunning").GetComponent<AudioSource>();
		PlayerDeathSound=GameObject.FindGameObjectWithTag("AudioPlayerDeath").GetComponent<AudioSource>();
	 
	boxCollider = this.gameObject.collider as BoxCollider;
	playerScript = GameObject.Find("spinScene").GetComponent<player>();     //accesses the other script
	ScoreGameScript = GameObject.Find ("General Script").GetComponent<ScoreGame> ();
				
	}
	
	void Update () {
	
	// A colliderWait starts on every airborne frame, so the last one lowers the center back to 1.6
	// about 0.8 s (speed above 30) or 1.2 s after leaving the air.
	if(!playerScript.grounded)        //if away from ground it increases the collider area such that obstacles don kill the hrse in the air
		{
		
		HorseRunningSound.Stop();
         boxCollider.center = new Vector3(0,3.8f,0);
			if(playerScript.speed>30)
			{
				StartCoroutine(colliderWait(0.8f));
			}
			
			else
			{
				StartCoroutine(colliderWait(1.2f));
			}
        }

		// Headstart keeps speedup true, and OnTriggerEnter ignores hurdles and zombies while
		// speedup is true.
		if (Headstart == true) {
						speedup = true;

				}		
		if (magnettimer == true) {
						StartCoroutine (WaitMagnet (10));
				}

		if (Die == true && ScoreGameScript.SaveMe==true) {




						// Hurdles and zombies within 40 units of the archer are switched off so
						// the revived player does not die at once on the same obstacle; clearing
						// SaveMe makes this run once per request.
						neighbourcol = Physics.OverlapSphere (archer.transform.position, 40);
						foreach (var col in neighbourcol) {
					
								if (col.tag == "Hurdle") {
										col.gameObject.SetActive (false);
								} else if (col.tag == "Zombie") {
										col.gameObject.SetActive (false);
								}
						}
						playerScript.transform.position = SpinSceneposition;
			playerScript.ArcherDie=false;
			    playerScript.enableHorse=false;
						Die = false;
						ScoreGameScript.SaveMe = false;
				}
		if (Die == true) {
						HorseRunningSound.Stop ();
				}






			}
	
	IEnumerator colliderWait(float wait)         //returns the collider shifts back to the centre
	{
		yield return new WaitForSeconds(wait);
     boxCollider.center = new Vector3(0,1.6f,0);

	}
	IEnumerator WaitMagnet(float wait)
	{
		magnettimer = false;
		// Example: pickups at 0 s and 4 s give pickup 1 and 2; at 10 s magnets is 2, so the first
		// wait leaves magnet on, and at 14 s the second turns it off.
		int pickup = ++magnets;
		yield return new WaitForSeconds(wait);
		if (pickup == magnets)
			magnet = false;
		
	}
	
	void OnCollisionEnter(Collision col)
	{
		
		if(col.gameObject.tag=="StraightTile"||col.gameObject.tag=="CrossRoad"||col.gameObject.tag=="CorridorPiece")
		{
			if(!HorseRunningSound.isPlaying)
			{
			HorseRunningSound.Play();
			}
			playerScript.grounded=true;                   //check above
		}
		
	}
	
	void OnTriggerEnter(Collider coll)    // different types of islands, different functions
	{

				if (speedup == false && playerScript.speedupRelaxation == false) {
						if (coll.gameObject.tag == "Hurdle") {
							// The death sound and position are only recorded on the first hurdle
							// hit, so later hits do not overwrite the revival point.
							if(Die==false)
							{
							PlayerDeathSound.Play();
							SpinSceneposition=playerScript.transform.position;                            
							}
								Die = true;

								archer.transform.parent = null;
				
								archer.animation ["die2"].wrapMode = WrapMode.ClampForever;
				
								archer.animation.Play ("die2");





						}
						if (coll.gameObject.tag == "Zombie") {
								SpinSceneposition = playerScript.transform.position;
						
								Die = true;



						}

				}

				if (coll.gameObject.tag == "Magnet") {
				audio.PlayOneShot(magnetsound);
						magnettimer=true;
						magnet=true;
						Destroy(coll.gameObject);
				
				
				}
						if (coll.gameObject.tag == "SaveMe") {
						audio.PlayOneShot (magnetsound);
								// GetInt returns 0 for an unset key, so the first pickup stores 1.
								PlayerPrefs.SetInt ("keys", PlayerPrefs.GetInt ("keys") + 1);
			
								Destroy (coll.gameObject);

						
						}

						if (coll.gameObject.tag == "Speedup") {
						audio.PlayOneShot(SpeedSound);
								speedup = true;
								Destroy (coll.gameObject);
				
						
						}

						if (coll.gameObject.tag == "Multiplier") {
						audio.PlayOneShot(Multipliersound);
								ScoreGameScript.multiplier2 = true;
						Destroy(coll.gameObject);
				
				}

	}
}
