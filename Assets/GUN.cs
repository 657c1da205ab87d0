/*
 * Drives the player's pistol on each physics step. While Fire2 is held it raises the right hand
 * through IK, lights a flashlight, casts a laser from CURSOR and fires on Fire1; on release it
 * puts these away. bullets and magazines are static, so every GUN shares one count. BULLET_COUNT
 * sets _rld and drops the magazine when the gun runs empty. RELOAD runs first on each step, then
 * lowers the hand and refills when the reload curve reaches 0.1. Nothing runs while _pc_anim is
 * unset or has a lift door assigned.
 */
using UnityEngine;
using System.Collections.Generic;
using TeamUtility.IO;

public class GUN : MonoBehaviour
{
    public static int bullets = 15;
    public static int magazines = 3;


    float magnit_fix = 0.2f;
    public GameObject flashlight;
    public float   amplitude;
    public int ampl_value = 30;
    float magnitude;
    bool mgn_fx_swc;
    bool audioswich;
    public Transform CURSOR;
	GameObject laserpoint;
	public GameObject ricoshet;
	public GameObject bloodsplash;
    public GameObject bloodsplash1;
    bool shootswich;
    public Transform pointer;
	public List<GameObject> fire;
	public static Transform _myTransform;
	public PC _pc_anim;
	public GameObject _trail;
	GameObject metalsparks;
    GameObject glasscrack;

    public Transform magazine_pos;
    /// <summary>
    /// Local offset under magazine_pos where RELOAD places each new magazine.
    /// </summary>
    Vector3 mgz_pos = new Vector3(0, 0.1654f, -0.15949f);
    bool _rld;

    /// <summary>
    /// Last player position recorded while movement input was held; Start seeds it.
    /// </summary>
    Vector3 walkfix = new Vector3();

	void Start ()
	{
		metalsparks = Resources.Load ("METAL_SPARKS") as GameObject;
		glasscrack = Resources.Load ("GLAS_CRACK") as GameObject;

		_myTransform = transform;

		walkfix = _pc_anim.transform.position;
    }

	void FixedUpdate ()
	{
		if(_pc_anim != null)
		{
            if(_pc_anim.lift_door == null)		
			{
				// A dead player has magazines set back to 3 on every step, while bullets is left
				// as it is.
				if(_pc_anim.DEATH)  magazines = 3;

				// This runs before the aiming code, so its 12 per second drop of Rhand_weight
				// outpaces the 6 per second rise while Fire2 is held, and the hand still lowers
				// for a reload.
				RELOAD();

				magnitude = 0;
				if (!InputManager.GetButton ("Fire1", PlayerID.One)) shootswich = false;

				if(InputManager.GetAxis ("Horizontal", PlayerID.One) != 0 || InputManager.GetAxis ("Vertical", PlayerID.One) != 0)
				{
					walkfix = _pc_anim.transform.position;
				}
				else
				{
					// With no movement input, the player is pinned to the stored x and z, and y is
					// left free.
					_pc_anim.transform.position = new Vector3(walkfix.x, _pc_anim.transform.position.y, walkfix.z);
				}

					if (InputManager.GetButton("Fire2", PlayerID.One)) 
					{
					   PC.head_add = 3;

					_pc_anim.handRotation = true;
					_pc_anim.IK_Rhand = transform.GetChild (0);
					// At 6 per second the weight passes 1 after about a sixth of a second, and the
					// laser and firing below wait until it exceeds 1.
					if(_pc_anim.Rhand_weight < 1) _pc_anim.Rhand_weight += Time.deltaTime * 6;

					if(flashlight == null)
					{
						flashlight = Instantiate(Resources.Load("Spotlight"), transform.GetChild(0).position, transform.GetChild(0).rotation) as GameObject;
						flashlight.transform.parent = transform.GetChild(0);
					}
					flashlight.SetActive(true);

					HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera>().LOOK_CURSOR.transform.LookAt(HackAndSlashCamera.test.transform.position);
					// The yaw comes from localEulerAngles, so it lies in 0 to 360. With ampl_value
					// 30, a yaw of 45 falls between 30 and 330 and sets magnitude to 0.3, while a
					// yaw of 350 does not.
					amplitude = HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera>().LOOK_CURSOR.transform.GetChild(0).localEulerAngles.y ;

                    if(amplitude > ampl_value && amplitude < 360 - ampl_value || amplitude < -ampl_value)
					{
						magnitude = 0.3f;
						HackAndSlashCamera.pc_walk = true;

					}

                    if (_pc_anim.Rhand_weight > 1)
                    {
                        // Eases child 0 toward a local z of -2 at 20% per step when moving right,
                        // when aiming off to the side, or on the left diagonal chosen by
                        // c_keyboard: backward when it is above 0, forward when it is 0.
                        if (InputManager.GetAxis("Horizontal", PlayerID.One) > 0 ||
                            amplitude > ampl_value && amplitude < 360 - ampl_value ||
                            InputManager.GetAxis("Horizontal", PlayerID.One) < 0 && InputManager.GetAxis("Vertical", PlayerID.One) < 0 && PlayerPrefs.GetInt("c_keyboard") > 0 ||
                            InputManager.GetAxis("Horizontal", PlayerID.One) < 0 && InputManager.GetAxis("Vertical", PlayerID.One) > 0 && PlayerPrefs.GetInt("c_keyboard") == 0)
                        {
                            transform.GetChild(0).localPosition = Vector3.Lerp(
				transform.GetChild (0).localPosition,
				new Vector3 (transform.GetChild (0).localPosition.x, 
				             transform.GetChild (0).localPosition.y, -2.0F), 0.2F);
                        }
                        if (InputManager.GetAxis("Horizontal", PlayerID.One) < 0 && InputManager.GetAxis("Vertical", PlayerID.One) < 0)
                        {
                            Debug.Log("move");
                        }
                        // audioswich marks the pistol as drawn, so the load sound plays once per
                        // draw and the unload sound once per holster.
                        if (!audioswich)
                        {
						if (transform.GetComponent<AudioSource> () == null)
						{
							gameObject.AddComponent<AudioSource>();
						}
						transform.GetComponent<AudioSource> ().PlayOneShot (
							Resources.Load ("Sound/pistol_load") as AudioClip);
						audioswich = true;
					}





                        RaycastHit _ray;
						// Casts 1000 units from CURSOR along the gun's forward axis. The laser
						// line ends at the hit, as does the laserpoint marker, which is created
						// once and faced along the hit normal.
						if (Physics.Raycast (CURSOR.position, transform.TransformDirection (Vector3.forward), out _ray, 1000)) {
							transform.GetComponent<LineRenderer> ().SetPosition (0, CURSOR.position);
							transform.GetComponent<LineRenderer> ().SetPosition (1, _ray.point);

							if(laserpoint == null)
							{
								laserpoint = Instantiate(Resources.Load("LASERPOINT") as GameObject);
							}
							laserpoint.SetActive (true);
							laserpoint.transform.position = _ray.point;
							laserpoint.transform.rotation = Quaternion.LookRotation(_ray.normal);
							if (InputManager.GetButton ("Fire1", PlayerID.One))
							{
								// shootswich allows one shot per Fire1 press; it is reset
								// whenever the button is up.
								if(!_pc_anim.DEATH && _ray.collider.tag != "imortal" && !shootswich)
								{
								// This click plays on every accepted press, so a pull with no
								// bullets still makes a sound.
								transform.GetComponent<AudioSource> ().PlayOneShot (
									Resources.Load ("Sound/pistol_hack") as AudioClip);

									if(bullets > 0)
									{
									float rand_ = Random.RandomRange(-0.01f, 0.01f);
									// Each shot sets pitch within ±0.01 of 1.
									transform.GetComponent<AudioSource> ().pitch = 1f + rand_;
									transform.GetComponent<AudioSource> ().PlayOneShot (
										Resources.Load ("Sound/pistol_shot") as AudioClip);

										// Recoil moves child 0 to a random x and y within ±0.5 and
										// pushes it 0.7 back in z, and the lerp after the aiming
										// block eases it back to zero.
										transform.GetChild(0).localPosition = new Vector3(Random.Range(0.5f, -0.5f), Random.Range(0.5f, -0.5f), transform.GetChild(0).localPosition.z - 0.7f) ; 
										HackAndSlashCamera.shake = 0.03f;

									
										 // Each effect is parented to the hit object so it moves
										 // with it. A Rigidbody on the target is pushed with force
										 // 10000 along the effect's back axis, which points
										 // against the hit normal, into the surface.
										 if (_ray.collider.tag == "Untagged") {

										if (ricoshet == null)
										{
											ricoshet = Resources.Load ("RICOSHET") as GameObject;
										}

										GameObject ricoshet_obj = Instantiate (ricoshet, _ray.point, Quaternion.LookRotation (_ray.normal));
										ricoshet_obj.transform.parent = _ray.transform;

										if (_ray.transform.GetComponent<Rigidbody> () != null) {
											_ray.rigidbody.AddForce (ricoshet_obj.transform.TransformDirection (Vector3.back) * 10000);
										}
									}

									if (_ray.collider.tag == "Enemy") {

										if (bloodsplash == null) {
											bloodsplash = Resources.Load ("BLOODsplash2") as GameObject;
										}

                                        if (bloodsplash1 == null)
                                        {
                                            bloodsplash1 = Resources.Load("BLOODsplash3") as GameObject;
                                        }

                                        GameObject bloodsplash_obj = null;
                                        // Enemies with a MobMovement get BLOODsplash3 and an
                                        // INJURY_MOB(0) call, and other enemies get BLOODsplash2.
                                        if(_ray.collider.GetComponent<MobMovement>() == null) bloodsplash_obj = Instantiate(bloodsplash, _ray.point, Quaternion.LookRotation(_ray.normal));
                                        else bloodsplash_obj = Instantiate(bloodsplash1, _ray.point, Quaternion.LookRotation(_ray.normal));

										bloodsplash_obj.transform.parent = _ray.transform;
										if(_ray.transform.GetComponent<Rigidbody>() != null)
										{
											_ray.rigidbody.AddForce(bloodsplash_obj.transform.TransformDirection(Vector3.back) * 10000);
										}
                                        if (_ray.collider.GetComponent<MobMovement>() != null)
                                        {
                                            _ray.collider.GetComponent<MobMovement>().INJURY_MOB(0);
                                        }
                                       
									}


									if(_ray.collider.tag == "metal" ||  _ray.collider.tag == "Magnet")
									{



										GameObject metalsparks_obj = Instantiate(metalsparks, _ray.point, Quaternion.LookRotation(_ray.normal));
										metalsparks_obj.transform.parent = _ray.transform;
										if(_ray.transform.GetComponent<Rigidbody>() != null)
										{
											_ray.rigidbody.AddForce(metalsparks_obj.transform.TransformDirection(Vector3.back) * 10000);
										}
									}

									if(_trail == null)
									{
										_trail = Resources.Load("SMOKE_TRAIL") as GameObject;
									}

								GameObject tail_ = Instantiate(_trail);
								tail_.GetComponent<LineRenderer>().SetPosition(0, CURSOR.position);
								tail_.GetComponent<LineRenderer>().SetPosition(1, _ray.point);

									// fire must hold at least one prefab, and the chosen flash is
									// parented to pointer.
									int rand_fire = Random.Range(0, fire.Count);
									GameObject fire_obj = Instantiate(fire[rand_fire], pointer.position, pointer.rotation);
									fire_obj.transform.parent = pointer;

								// A glass target is destroyed and replaced by the crack effect at
								// the hit point.
								if(_ray.collider.tag == "glas") 
								{
										Destroy(_ray.transform.gameObject);
										Instantiate(glasscrack, _ray.point, Quaternion.LookRotation(_ray.normal));
								}
						}

									// Counts only shots fired, so an empty pull leaves bullets at zero.
									if (bullets > 0) BULLET_COUNT ();



									// This is set even on an empty pull, so the button must be
									// released before the next press counts.
									shootswich = true;

                                    }
                                }
						}
                        else
                        {
							// With no hit, the laser ends at CURSOR's grandchild and the marker is
							// hidden.
							transform.GetComponent<LineRenderer>().SetPosition(0, CURSOR.position);
							transform.GetComponent<LineRenderer>().SetPosition(1, CURSOR.GetChild(0).GetChild(0).position);
							if(laserpoint != null) laserpoint.SetActive(false);
						}
		
		transform.GetComponent<LineRenderer>().enabled = true;

		}	
	
	// Runs on every step while Fire2 is held, easing child 0 20% of the way back to zero, which
	// undoes recoil and works against the z pull above.
	transform.GetChild (0).localPosition = Vector3.Lerp (transform.GetChild (0).localPosition, 
				                                     Vector3.zero, 0.2F);

		transform.LookAt(HackAndSlashCamera.test.transform.position);

	}
    else
    {				
							// Only after a draw does this hide the marker and line, play the
							// unload sound and clear audioswich.
							if(audioswich)
							{
							if(laserpoint != null) laserpoint.SetActive(false);
								transform.GetComponent<LineRenderer>().enabled = false;
								transform.GetComponent<AudioSource>().PlayOneShot(
								Resources.Load("Sound/pistol_unload") as AudioClip);
								audioswich = false;
							}


							if(flashlight != null) flashlight.SetActive(false);
						
	}

		// Passed to PC on every step: 0 unless this step found the target off to the side while
		// aiming.
		PC.magnitude = magnitude;
				}
		}
	}

	/// <summary>
	/// Called once per shot fired. At zero it sets _rld for RELOAD, plays the click, and turns the
	/// loaded magazine, child 0 of magazine_pos, into a loose convex-collider rigidbody detached
	/// from the gun.
	/// </summary>
	void BULLET_COUNT()
	{
        bullets--;

        if(bullets <= 0)
        {
            _rld = true;

			if(transform.GetComponent<AudioSource>() != null)
			{
			transform.GetComponent<AudioSource>().PlayOneShot(
				Resources.Load("Sound/pistol_hack") as AudioClip);
			}

            if (magazine_pos.childCount > 0)
            {
                magazine_pos.GetChild(0).gameObject.AddComponent<MeshCollider>().convex = true;
                magazine_pos.GetChild(0).gameObject.AddComponent<Rigidbody>();
                magazine_pos.GetChild(0).parent = null;

			}
        }
	}



	void RELOAD()
	{
		// With no magazines left, _rld stays set and nothing happens until magazines is raised, as
		// on death.
		if (_rld && magazines > 0) 
		{
			_pc_anim.Rhand_weight -= Time.deltaTime * 12;

			if(_pc_anim.Rhand_weight <= 0)
			{

				transform.GetComponent<LineRenderer> ().enabled = false;

				// The bool makes the animation, the layer 3 weight and the sound start once per
				// reload.
				if(!_pc_anim.anim.GetBool ("reload"))
				{
					_pc_anim.anim.SetBool ("reload", true);
					_pc_anim.anim.SetLayerWeight (3, 1);

					if (transform.GetComponent<AudioSource> () != null) {
						transform.GetComponent<AudioSource> ().PlayOneShot (
							Resources.Load ("Sound/reload_pistol") as AudioClip);
					}
				}

				Debug.Log("RLD");
				// The reload ends when reload_curve reads exactly 0.1. From 0 bullets and 3
				// magazines this gives 15 bullets and 2 magazines, and a fresh magazine is placed
				// at mgz_pos.
				if(_pc_anim.anim.GetFloat ("reload_curve") == 0.1f)
				{
					_pc_anim.anim.SetBool ("reload", false);
					_rld = false;
                    bullets = 15;
                    magazines--;
					_pc_anim.anim.SetLayerWeight (3, 0);

					GameObject mgz_clone = Instantiate(Resources.Load("MAGAZINAS_PISTOL")as GameObject);
					mgz_clone.transform.parent = magazine_pos;
					mgz_clone.transform.localPosition = mgz_pos;
					mgz_clone.transform.localEulerAngles = Vector3.zero;
				}
			}
		}
	}


}
