/*
 * Runs a horse-and-archer runner each frame. A single-touch swipe chooses a jump or a lane change,
 * the state picks matching horse and archer animations, and the transform slides between three
 * lanes while moving forward at a speed that rises over time. The class shares the speedup and
 * Headstart flags with the HorseScript on the horse. While speedup is set, speed is held at 70
 * until a coroutine clears the flag. Start must run first because it caches that HorseScript and
 * the lane bounds.
 */
using System.Collections;
using UnityEngine;

public class player : MonoBehaviour
{
	public Transform playerr;
	public Vector2 fp = Vector2.zero;
	public Vector2 lp = Vector2.zero;
	public Quaternion targetRotation;
	public RaycastHit hit;
	public bool ArcherDie;
	public bool enableHorse;
	public Transform horse;
	public Transform archer;
	private string horseAnimation;
	private string archerAnimation;
	public bool shoot;
	public int speed;
	public bool speedupRelaxation;
	public int PrevoiusSpeedHorse;
	/// <summary>
	/// Seconds between forward-speed steps. It grows by one after each step once speed is above 25.
	/// </summary>
	private int incremental = 4;
	/// <summary>
	/// Time.time at which the next speed step is allowed.
	/// </summary>
	private float second = 1f;
	public bool dontMove;
	public int SpeedLeftRight;
	private playerstate state;
	/// <summary>
	/// Target lane: -1 left, 0 centre, 1 right.
	/// </summary>
	public int movement;
	public float movementposition;
	private float positionLeftlock;
	private float positionRightlock;
	public bool arrowtimer = true;
	/// <summary>
	/// Ensures only one WaitSpeedup coroutine is started for each speedup.
	/// </summary>
	private bool speeduptimer;
	public GameObject RightHand;
	public GameObject Arrow;
	private GameObject CloneArrow;
	private HorseScript objHorse;
	public bool grounded = true;
	public AudioClip arrow;
	public AudioClip Horsejumpsound;

	
	private void Start()
	{
		this.speedupRelaxation = false;
		this.ArcherDie = false;
		
		// Update and ArrowFunction read this reference, so the horse must carry a HorseScript.
		this.objHorse = this.horse.GetComponent<HorseScript>();
		this.movement = 0;
		this.positionLeftlock = this.horse.transform.position.x - this.movementposition;
		this.positionRightlock = this.horse.transform.position.x + this.movementposition;
		this.enableHorse = false;
		this.archer.animation.wrapMode = WrapMode.Loop;
		this.horse.animation.wrapMode = WrapMode.Loop;
		// On legacy Animation layers, a higher layer overrides a lower one: die2 (4) beats
		// shooting (3), which beats jumping (2), which beats the spins (1) over the looping run
		// clips.
		this.archer.animation["die2"].layer = 4;
		this.archer.animation["die2"].speed = 0.4f;
		this.archer.animation["idleHorseBowShoot"].wrapMode = WrapMode.Once;
		this.archer.animation["idleHorseBowShoot"].layer = 3;
		this.archer.animation["idleHorseBowShoot"].speed = 4.5f;
		this.archer.animation["jumpHorse"].wrapMode = WrapMode.Once;
		this.archer.animation["jumpHorse"].layer = 2;
		this.archer.animation["jumpHorse"].speed = 1.9f;
		this.horse.animation["horseJump"].wrapMode = WrapMode.Once;
		this.horse.animation["horseJump"].layer = 2;
		this.horse.animation["horseJump"].speed = 0.9f;
		this.horse.animation["horseSpinRight"].wrapMode = WrapMode.Once;
		this.horse.animation["horseSpinRight"].layer = 1;
		this.horse.animation["horseSpinRight"].speed = 2f;
		this.archer.animation["spinRightHorse"].wrapMode = WrapMode.Once;
		this.archer.animation["spinRightHorse"].layer = 1;
		this.archer.animation["spinRightHorse"].speed = 2f;
		this.horse.animation["horseSpinLeft"].wrapMode = WrapMode.Once;
		this.horse.animation["horseSpinLeft"].layer = 1;
		this.horse.animation["horseSpinLeft"].speed = 2f;
		this.archer.animation["spinLeftHorse"].wrapMode = WrapMode.Once;
		this.archer.animation["spinLeftHorse"].layer = 1;
		this.archer.animation["spinLeftHorse"].speed = 2f;
	}

	
	private void Update()
	{
		// After either death, input and lateral movement stop, but the forward translation and
		// speed logic below still run.
		if (!this.objHorse.Die && !this.ArcherDie)
		{
			
			// The switch reads the state left by the previous frame, and with no touch the state
			// falls back to run just below, so jump, bow and turn states drive this switch for
			// about one frame.
			switch (this.state)
			{
			case playerstate.run:
				
				this.horseAnimation = "horseRun";
				this.archerAnimation = "runHorseBow";
				break;
			case playerstate.jump:
				
				this.jump();
				this.horseAnimation = "horseJump";
				this.archerAnimation = "jumpHorse";
				break;
			case playerstate.bow:
				
				this.horseAnimation = "horseRun";
				this.archerAnimation = "idleHorseBowShoot";
				this.shoot = true;
				break;
			case playerstate.rightTurn:
				
				this.horseAnimation = "horseSpinRight";
				this.archerAnimation = "spinRightHorse";
				break;
			case playerstate.leftTurn:
				
				this.horseAnimation = "horseSpinLeft";
				this.archerAnimation = "spinLeftHorse";
				break;
			}
			if (Input.touchCount == 0)
			{
				this.state = playerstate.run;
			}
			else
			{
				// Only the first touch is read.
				Touch touch = Input.GetTouch(0);
				if (touch.phase == TouchPhase.Began)
				{
					this.fp = touch.position;
					this.lp = touch.position;
				}
				if (touch.phase == TouchPhase.Moved)
				{
					this.lp = touch.position;
				}
				if (touch.phase == TouchPhase.Ended)
				{
					// The thresholds are 80 pixels, and the vertical check wins. For example, fp.y
					// 100 and lp.y 200 gives -100, which starts a jump unless speedup is active.
					if (this.fp.y - this.lp.y < -80f)
					{
						if (!this.objHorse.speedup)
						{
							this.state = playerstate.jump;
							audio.PlayOneShot(this.Horsejumpsound);
						}
					}
					else if (this.fp.x - this.lp.x > 80f)
					{
						// A left swipe moves from the right lane to the centre, and otherwise to
						// -1. From -1 it stays at -1.
						this.state = playerstate.leftTurn;
						if (this.movement > 0)
						{
							this.movement = 0;
						}
						else
						{
							this.movement = -1;
						}
						// Clears the stop flag so the slide toward the new lane can start.
						this.dontMove = false;
					}
					else if (this.fp.x - this.lp.x < -80f)
					{
						this.state = playerstate.rightTurn;
						if (this.movement < 0)
						{
							this.movement = 0;
						}
						else
						{
							this.movement = 1;
						}
						this.dontMove = false;
					}
				}
			}
			// On the first frame the archer is attached to the horse's spine bone and the run loop
			// starts. Later frames crossfade to the chosen clips.
			if (!this.enableHorse)
			{
				this.enableHorse = true;
				this.archer.parent = this.horse.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1");
				this.archer.transform.localPosition = new Vector3(-0.4f, 1.45f, 0f);
				this.archer.animation.Play("runHorseBow", PlayMode.StopAll);
			}
			else
			{
				this.horse.animation.CrossFade(this.horseAnimation);
				this.archer.animation.CrossFade(this.archerAnimation);
			}
			if (this.movement == 0)
			{
				// In the centre lane, any x within 0.4 of zero snaps to 0 and stops. Otherwise x
				// slides toward zero, for example from 1.0 leftward at SpeedLeftRight units per
				// second.
				if (this.transform.position.x < 0.4f && this.transform.position.x > -0.4f)
				{
					this.dontMove = true;
					Vector3 position = this.transform.position;
					position.x = 0f;
					this.transform.position = position;
				}
				if (this.transform.position.x > 0f && !this.dontMove)
				{
					this.transform.Translate(-this.SpeedLeftRight * Time.deltaTime, 0f, 0f);
				}
				if (this.transform.position.x < 0f && !this.dontMove)
				{
					this.transform.Translate(this.SpeedLeftRight * Time.deltaTime, 0f, 0f);
				}
			}
			if (this.movement == 1)
			{
				// The snap threshold here is a fixed 2.8, not movementposition. The slide stops at
				// positionRightlock when no snap occurs.
				if (this.transform.position.x > 2.8)
				{
					this.dontMove = true;
					Vector3 position = this.transform.position;
					position.x = this.movementposition;
					this.transform.position = position;
				}
				if (this.transform.position.x <= this.positionRightlock && !this.dontMove)
				{
					this.transform.Translate(this.SpeedLeftRight * Time.deltaTime, 0f, 0f);
				}
			}
			if (this.movement == -1)
			{
				if (this.transform.position.x < -2.8)
				{
					this.dontMove = true;
					Vector3 position = this.transform.position;
					position.x = -this.movementposition;
					this.transform.position = position;
				}
				if (this.transform.position.x >= this.positionLeftlock && !this.dontMove)
				{
					this.transform.Translate(-this.SpeedLeftRight * Time.deltaTime, 0f, 0f);
				}
			}
		}
		// Forward motion runs every frame, even after death.
		this.transform.Translate(0f, 0f, this.speed * Time.deltaTime);
		if (this.speed > 30)
		{
			// Once set, these jump speeds stay in place, because only Start assigns other values.
			this.horse.animation["horseJump"].speed = 1.2f;
			this.archer.animation["jumpHorse"].speed = 1.5f;
		}
		// During speedup the speed is forced to 70 every frame. WaitSpeedup ends it after 10
		// seconds with Headstart, or 7 seconds without.
		if (this.objHorse.speedup)
		{
			this.speed = 70;
			if (!this.speeduptimer)
			{
				this.speeduptimer = true;
				if (this.objHorse.Headstart)
				{
					StartCoroutine(this.WaitSpeedup(10f));
				}
				else
				{
					StartCoroutine(this.WaitSpeedup(7f));
				}
			}
			this.horse.animation["horseRun"].speed = 1.5f;
			this.archer.animation["runHorseBow"].speed = 1.5f;
		}
		else
		{
			// The base speed rises by 1 each time the timer expires while speed is under 40. For
			// example, at speed 26 it becomes 27, the next step comes 4 seconds later, and the
			// interval grows to 5.
			this.speed = this.PrevoiusSpeedHorse;
			if (this.second <= Time.time && this.speed < 40)
			{
				this.PrevoiusSpeedHorse++;
				this.second = Time.time + this.incremental;
				if (this.speed > 25)
				{
					this.incremental++;
				}
			}
		}
		if (this.speedupRelaxation)
		{
			// A new 2-second coroutine starts on every frame the flag stays set. The first one to
			// finish clears the flag, so it lasts about 2 seconds after WaitSpeedup sets it.
			StartCoroutine(this.WaitspeedupRelaxation(2f));
		}
	}

	
	private IEnumerator WaitspeedupRelaxation(float wait)
	{
		yield return new WaitForSeconds(wait);
		this.speedupRelaxation = false;
	}

	
	/// <summary>
	/// Applies an upward velocity of 6 only when grounded, then clears grounded so repeated calls
	/// in the jump state add nothing more.
	/// </summary>
	private void jump()
	{
		if (this.grounded)
		{
			this.grounded = false;
			this.horse.gameObject.rigidbody.velocity = new Vector3(0f, 6f, 0f);
		}
	}

	
	/// <summary>
	/// Spawns the arrow at the right hand's position and rotation 0.3 seconds after the shot.
	/// CloneArrow keeps only the latest clone.
	/// </summary>
	private IEnumerator ArrowWait()
	{
		yield return new WaitForSeconds(0.3f);
		this.CloneArrow = (GameObject)Instantiate(this.Arrow, this.RightHand.transform.position, this.RightHand.transform.rotation);
	}

	
	private IEnumerator WaitArrowTimer(float timer)
	{
		yield return new WaitForSeconds(timer);
		this.arrowtimer = true;
	}

	
	/// <summary>
	/// Ends a speedup: it clears both HorseScript flags, restores the run clip speeds and starts
	/// the relaxation window.
	/// </summary>
	private IEnumerator WaitSpeedup(float timer)
	{
		yield return new WaitForSeconds(timer);
		this.speedupRelaxation = true;
		this.speeduptimer = false;
		this.objHorse.speedup = false;
		this.objHorse.Headstart = false;
		this.horse.animation["horseRun"].speed = 1f;
		this.archer.animation["runHorseBow"].speed = 1f;
	}

	
	/// <summary>
	/// Shooting is ignored during speedup and for 0.8 seconds after the previous shot, while
	/// arrowtimer is false.
	/// </summary>
	public void ArrowFunction()
	{
		if (!this.objHorse.speedup && this.arrowtimer)
		{
			audio.PlayOneShot(this.arrow);
			this.state = playerstate.bow;
			StartCoroutine(this.ArrowWait());
			StartCoroutine(this.WaitArrowTimer(0.8f));
			this.arrowtimer = false;
		}
	}

	
	private enum playerstate
	{
		
		run,
		
		jump,
		
		bow,
		
		rightTurn,
		
		leftTurn
	}
}
