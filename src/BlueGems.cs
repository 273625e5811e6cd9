/*
 * Drives a collectible gem: once the archer is within 40 units it spins and, while the horse's
 * magnet is on, flies toward the Magnetpoint object at the player's speed plus 10. Touching the
 * Magnetpoint trigger counts it in ScoreGame and sends it on toward CoinMove at speed plus 15.
 * Start looks every reference up by tag, so those tagged objects must exist when the gem spawns.
 */
using UnityEngine;

public class BlueGems : MonoBehaviour {

	private GameObject archer;
	private GameObject Magnetpoint;
	private GameObject CoinMove;
	public bool Startmoving;
	public bool magnet;
	private HorseScript ObjHorse;
	private ScoreGame ScoreGameScript;
	private player Player;
	public bool aa;
	public AudioClip coinsound;
	private AudioSource coinAudio;
	// Use this for initialization
	void Start () {
		aa = false;
		magnet = true;
				Player = GameObject.FindGameObjectWithTag ("Spinscene").GetComponent<player> ();
		coinAudio = GameObject.FindGameObjectWithTag ("audiocoin").GetComponent<AudioSource>() ;
		Startmoving = false;
		ObjHorse = GameObject.FindGameObjectWithTag ("Horse").GetComponent<HorseScript> ();
	Magnetpoint = GameObject.FindGameObjectWithTag ("Magnetpoint");
	CoinMove = GameObject.FindGameObjectWithTag ("CoinMove");
	 archer = GameObject.FindGameObjectWithTag ("archer");
	  ScoreGameScript = GameObject.FindGameObjectWithTag ("GeneralScript").GetComponent<ScoreGame>();

	}
	
	// Update is called once per frame
	void Update () {
		if (Vector3.Distance (transform.position, archer.transform.position) < 40) {
						transform.Rotate (Vector3.up * Time.deltaTime * 50);
						// The gem's own magnet flag is cleared on pickup, so a counted gem stops
						// chasing Magnetpoint and only follows the CoinMove path.
						if (ObjHorse.magnet && magnet==true) {
								transform.position = Vector3.MoveTowards (this.transform.position, Magnetpoint.transform.position, (Player.speed+10) * Time.deltaTime);
						}

				}
		// Within 5 units the gem is removed 0.3 s later whether or not it was counted.
		if (Vector3.Distance (transform.position, archer.transform.position) < 5) {
			aa=true;
						Destroy (this.gameObject, 0.3f);
				}
	if (Startmoving == true) {
						this.transform.position = Vector3.MoveTowards (this.transform.position, CoinMove.transform.position, (Player.speed+15) * Time.deltaTime);

				}


	}
	void OnTriggerEnter (Collider col)
	{
	   if (col.gameObject.tag == "Magnetpoint")
		{
					coinAudio.Play ();
			ScoreGameScript.gems = ScoreGameScript.gems + 1;
			magnet = false;
			Startmoving = true;
			Destroy(this.gameObject,1f);
		}
	}


}
