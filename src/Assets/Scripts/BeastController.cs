/*
 * Runs a wild animal, with Update choosing its behaviour each frame from beastType and its
 * distance to the Player-tagged object. Type 0 flees once the player is within 5 units or once it
 * has taken damage. Type 1 grazes until it is damaged and then hunts. Type 2 hunts whenever the
 * player is within 15 units, and at any range once it is damaged. Hunting branches set chaseOn,
 * which the block at the end of Update turns into forward movement. Feed, Run and LookAtRandom
 * share the feedPosTime, randomVectorTime and randomRange timers. Hunters fall back to feeding
 * while the player's currHp is not positive.
 */
using UnityEngine;

public class BeastController : MonoBehaviour {
	/// <summary>
	/// Selects the Update branch: 0 fleeing prey, 1 hunts only after being hurt, 2 hunts by
	/// proximity; any other value only wanders via the chaseOn-false path.
	/// </summary>
	public int beastType; 
	float speed = 5f;
	public float rotDamping;
	SkinnedMeshRenderer mesh;
	Transform playerPos;
	Quaternion randomRotation;
	Animator anim;
	AudioSource audio; 
	float distance;
	float randomRange;
	/// <summary>
	/// Set to 100 in Start, so any value below 100 means the beast has been hit; at 0 or below it
	/// dies.
	/// </summary>
	public float currHp;
	public AudioClip[] animalSFX;  
	bool chaseOn;
	public bool dead;
	public bool deadTrigger;
	public float Damage; 
	bool lookAudioPlayed;
	float randomVectorTime;
	float feedPosTime;
	/// <summary>
	/// Starts at 2, above the 1.7 threshold, so the first Attack call strikes immediately instead
	/// of waiting.
	/// </summary>
	float attackDelay;
	// Use this for initialization
	void Start () {
		audio = GetComponent<AudioSource> (); 
		anim = GetComponent<Animator>();
		mesh = GetComponentInChildren<SkinnedMeshRenderer> ();
		playerPos = GameObject.FindGameObjectWithTag ("Player").GetComponent<Transform>();
		// Random target heading toward a point with x and z in ±200; the 0.5 y keeps it almost
		// level.
		randomRotation = Quaternion.LookRotation(new Vector3(Random.Range(-200f, 200f),0.5f,Random.Range(-200f, 200f)));
		currHp = 100;
		attackDelay = 2;
		// Type 1 hits for 6–12, every other type for 9–16, rolled once per beast.
		if (beastType == 1) {
			Damage = Random.Range (6f, 12f);
		} else {
			Damage = Random.Range (9f, 16f);
		}
		randomRange = Random.Range (2f, 5f);
	}
	
	// Update is called once per frame
	void Update () {
		if (!dead) {
			distance = Vector3.Distance (gameObject.transform.position, playerPos.position);
			{
				if (beastType == 0) {
					// Prey runs while the player is close or after any damage, even from far away.
					if (distance < 5 || currHp<100) {
						anim.SetBool ("Run", true);
						Run ();
					} else {
						anim.SetBool ("Run", false);
						Feed ();
						// Distance culling applies only while calm: beyond 150 units the mesh is
						// hidden, beyond 350 the beast is removed.
						if (distance > 150) {
							mesh.enabled = false;
							if (distance > 350) {
								Destroy (gameObject);
							}
						} else {
							mesh.enabled = true;
						}
					}
					// Setting dead makes later Updates skip everything, so the death sound and
					// Dead trigger fire only once.
					if (currHp <= 0) {
						audio.PlayOneShot (animalSFX[1]);
						anim.SetTrigger ("Dead");
						dead = true;
						deadTrigger = true;
						chaseOn = false;
					}
				}
				if (beastType == 1) {
					if (currHp<100) {
						// While the player is alive the beast turns toward them and chases;
						// otherwise it wanders.
						if (PlayerController.Inst.currHp>0) {
							LookAtPlayer ();
							chaseOn = true;
							// Within 3 units chasing stops so the end-of-Update block does not
							// move it, and Attack runs instead.
							if(distance<3){
								chaseOn = false;
								anim.SetBool ("Run", false);
								Attack();
							}
						}else{
							Feed ();
						}

						if (currHp <= 0) {
							anim.SetTrigger ("Dead");
							dead = true;
							deadTrigger = true;
							chaseOn = false;
						}
					} else {
						Feed ();
						if (distance > 150) {
							mesh.enabled = false;
							if (distance > 350) {
								Destroy (gameObject);
							}
						} else {
							mesh.enabled = true;
						}
					}
				}

				if (beastType == 2) {
					if (distance < 15) {
						if (PlayerController.Inst.currHp > 0) {
							LookAtPlayer ();
							chaseOn = true;
							if (distance < 3) {
								chaseOn = false;
								anim.SetBool ("Run", false);
								Attack ();
							}
						}else{
							Feed ();
						}

							
					} else {
						Feed ();
						if (distance > 150) {
							mesh.enabled = false;
							if (distance > 350) {
								Destroy (gameObject);
							}
						} else {
							mesh.enabled = true;
						}
					}
						// A hurt type 2 beast keeps hunting beyond 15 units; nearer than that, the
						// block above already hunts. Beyond 15 units Feed has run as well this
						// frame.
						if (currHp < 100) {
							if (distance >= 15 && PlayerController.Inst.currHp > 0) { // nearer, it is already hunting above
								LookAtPlayer ();
								chaseOn = true;
								if (distance < 3) {
									chaseOn = false;
									anim.SetBool ("Run", false);
									Attack ();
								}
							}else if (distance >= 15) {
								Feed ();
							}

							if (currHp <= 0) {
								anim.SetTrigger ("Dead");
								dead = true;
								deadTrigger = true;
								chaseOn = false;
							}
						
					}
				}

				// chaseOn turns into movement here at speed 5 with the Run animation; otherwise
				// speed drops back to 2.
				if (chaseOn) {
					speed = 5;
					Chase ();
					anim.SetBool ("Run", true);
				} else {
					speed = 2;
				}
			}
		}
	}
	/// <summary>
	/// Turns part of the way toward the player each frame. With rotDamping 3 at 60 fps, it covers
	/// about 5% of the remaining angle per frame.
	/// </summary>
	void LookAtPlayer(){
		if (!dead) {
			Quaternion rotation = Quaternion.LookRotation (playerPos.position - transform.position);

			transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * rotDamping);
			// Plays the sound only on the first frame of looking at the player; LookAtRandom
			// clears the flag so it can play again later.
			if (!lookAudioPlayed) {
				audio.PlayOneShot (animalSFX[1]);
				lookAudioPlayed = true;
			}
		}
	}

	/// <summary>
	/// Eases toward randomRotation and re-rolls it after randomRange seconds of calls, together
	/// with a new 2–5 s range; Feed and Run read that same randomRange.
	/// </summary>
	void LookAtRandom(){
		lookAudioPlayed = false;
			transform.rotation = Quaternion.Slerp (transform.rotation, randomRotation, Time.deltaTime * rotDamping);

		randomVectorTime += Time.deltaTime;
		if (randomVectorTime >= randomRange) {
			randomRotation = Quaternion.LookRotation(new Vector3(Random.Range(-200f, 200f),0.5f,Random.Range(-200f, 200f)));
			randomVectorTime = 0;
			randomRange = Random.Range (2f, 5f);
		}
	}

	/// <summary>
	/// Stands still until feedPosTime passes randomRange, then walks at speed 2 toward a random
	/// heading until 7 s. For example, with randomRange 3 it idles 0–3 s and walks 3–7 s, then the
	/// cycle restarts.
	/// </summary>
	void Feed(){
		speed = 2;
		feedPosTime += Time.deltaTime;
		if (feedPosTime > randomRange) {
			anim.SetBool ("Walk", true);
			LookAtRandom ();
			Chase ();
			if (feedPosTime > 7) {
				anim.SetBool ("Walk", false);
				feedPosTime = 0;
				randomRange = Random.Range (2f, 5f);
			}
		}
	}

	/// <summary>
	/// Moves at speed 5 every frame. After every randomRange seconds it plays the alarm clip and
	/// takes a single turning step toward the random heading.
	/// </summary>
	void Run(){
		speed = 5;
		Chase ();
		feedPosTime += Time.deltaTime;
		if (feedPosTime > randomRange) {
			audio.PlayOneShot (animalSFX[0]);
			LookAtRandom ();
			feedPosTime = 0;
			randomRange = Random.Range (2f, 5f);
		}
	}
	/// <summary>
	/// Moves along the beast's own forward axis, e.g. speed 5 over a 0.02 s frame moves 0.1 units.
	/// </summary>
	void Chase()
	{
		transform.Translate(Vector3.forward*Time.deltaTime*speed);
	}

	/// <summary>
	/// Called every frame while in range; resetting the trigger first keeps the Attack animation
	/// from queuing up.
	/// </summary>
	void Attack(){
		anim.ResetTrigger ("Attack");
		speed = 0;
		attackDelay += Time.deltaTime;
		if (attackDelay > 1.7f) {
			anim.SetTrigger ("Attack");
			// Armor is scaled down by 100 before subtraction: Damage 10 against Armor 50 removes
			// 9.5 hp.
			PlayerController.Inst.currHp -= Damage - (PlayerController.Inst.Armor / 100);
			audio.PlayOneShot (animalSFX[0]);
			attackDelay = 0;
			// Integer Range(0,3) gives 0, 1 or 2, so a hit sound plays one strike in three, using
			// clip 3 or 4.
			if (Random.Range (0, 3) > 1) {
				PlayerController.Inst.playerHands.PlayOneShot (PlayerController.Inst.hands [Random.Range (3, 5)]);
			}
		}
	}
}
