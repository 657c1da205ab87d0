/*
 * An interact switch. While the player is inside its trigger a prompt shows; holding Interact
 * turns the player toward the switch and raises the right-hand IK weight. Once the weight passes
 * 1, the switch fires its sound and one-time effects, and on each step while held it drives the
 * lift, lights or crane. The open flag makes Update lower each door, and GoToNextLvl loads the
 * next scene once this object's sound has finished.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI; // Required when Using UI elements.

public class OPENDOORS : MonoBehaviour 
{

	public List<Transform> doors;
	/// <summary>
	/// Start fills this list with each door's starting position in the same order as doors, and
	/// Update indexes both lists together, so entries set beforehand break the pairing.
	/// </summary>
	public List<Vector3> doors_pos;

	public int open_height = 2;
	public string soundName = "metal_swich1";
	public int require_floor_change = 294;
	bool open;
	public bool GoToNextLvl;
	public bool GoToNextLvl_cinematic;
	public Text uitext;
	public string finalUiText;
	public pakelejas kranas;
	public bool kranas_dwn;
	public lights_ON lights_on_script;
	public GameObject UNHIDE;
	public GameObject HIDE;
	private GameObject notification;
	public bool notif_get_parent;
	public string _achvTXT = string.Empty;
	/// <summary>
	/// Set when the one-time effects fire and cleared when Interact is released inside the trigger,
	/// so they run once per press.
	/// </summary>
	bool tikas_fix;




	/// <summary>
	/// The prompt is built from the "NOTIFICATION" resource and its trigger radius is grown by 4.
	/// It is parented to this object when notif_get_parent is set, but if this object has a parent,
	/// that parent is used instead.
	/// </summary>
	void Start()
	{

			if(notification == null)
			{
				notification = Instantiate(Resources.Load("NOTIFICATION") as GameObject,transform.position,transform.rotation);
			}
			if(notif_get_parent)
			{
				notification.transform.parent = transform;
			}
			notification.GetComponent<SphereCollider>().radius+=4;
			if(transform.parent!=null)
				notification.transform.parent = transform.parent;

			if(doors.Count > 0)
			{
				for(int o = 0; o< doors.Count ; o++)
				{
					doors_pos.Add (doors[o].position);
				}
			}
	}

	void OnTriggerStay(Collider col)
	{

		if(col.GetComponent<PC>() != null)
		{
			notification.GetComponent<NotificationController>().Show(true);
			
			// This runs on every physics step while the button is held. The weight grows by 3 per
			// second, so starting from 0 it passes 1 after about a third of a second.
			if(TeamUtility.IO.InputManager.GetButton("Interact",TeamUtility.IO.PlayerID.One))
			{
				
				HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera>().LOOK_CURSOR.transform.LookAt(transform.position);
				col.transform.rotation = Quaternion.Lerp(col.transform.rotation,HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera>().LOOK_CURSOR.transform.rotation,0.1f);
				col.transform.eulerAngles = new Vector3(0,col.transform.eulerAngles.y,0);
				notification.GetComponent<NotificationController>().Hide();
				col.GetComponent<PC>().handRotation = false;
				col.GetComponent<PC>().IK_Rhand = transform;
				col.GetComponent<PC>().Rhand_weight = col.GetComponent<PC>().Rhand_weight + Time.deltaTime*3;
				
				if(col.GetComponent<PC>().Rhand_weight>1)
				{
					
					open = true;
					if(transform.GetComponent<AudioSource>()==null)
					{
						transform.gameObject.AddComponent<AudioSource>();
					}
					// The isPlaying check together with tikas_fix limits the sound, achievement,
					// shake, text and HIDE/UNHIDE swap to one run per press, while the lines after
					// this block repeat on every step.
					if(!transform.GetComponent<AudioSource>().isPlaying&& !tikas_fix)
					{
						if(_achvTXT != string.Empty)
						{
							ACHIEVEMENT.SPECIALACHIEVEMENT(_achvTXT);
							
						}
						transform.GetComponent<AudioSource>().PlayOneShot(Resources.Load("Sound/"+soundName)as AudioClip);
						HackAndSlashCamera.shake = 0.1f;
						if(uitext!=null)
						{
							uiTextSettup();
						}
						if(UNHIDE != null)UNHIDE.SetActive(true);
						if(HIDE != null)HIDE.SetActive(false);
						tikas_fix = true;
					}
					
					if(lights_on_script != null)
					{
						lights_on_script.Lights_ON(true);
					}

					// The lift branch is chosen by this object's name, so renaming the object
					// turns the branch off.
					if(transform.name == "CALL_LIFT")
					{
						LIFTAS.on_call = true;
						LIFTAS.require_floor_change = require_floor_change;
					}

					if(transform.name == "RECALL_LIFT")
					{
						LIFTAS.on_recall = true;
						col.transform.parent = transform.parent;
						LIFTAS.require_floor_change = require_floor_change;
					}

					col.GetComponent<PC> ().Rhand_weight = 1;
					
					if(kranas != null)
					{
					kranas.lulkaY = kranas_dwn;
					Debug.Log(kranas.lulka.position.y + "   " + kranas.lulka_up.position.y);
						if(kranas_dwn)
						{
							if(kranas.lulka.position.y > kranas.lulka_up.position.y - 0.1f)
							{
							kranas.GetComponent<LULKA>().bugelis_scrpt.start = true;
							col.transform.parent = transform.parent;
							}


						}
					}

				}
			}
			else if(tikas_fix)
			{
				notification.GetComponent<NotificationController>().Show(true);
				tikas_fix = false;
			}
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if(col.GetComponent<PC>() != null)
		{
			notification.GetComponent<NotificationController>().Deactivate();
		}
	}
	/// <summary>
	/// Each frame every door moves 1% of the remaining distance toward a point open_height below
	/// its start. The first frame adds an AudioSource to the door's first child and plays the door
	/// sound; once that source exists, the sound does not play again.
	/// </summary>
	void Update()
	{
		if(open)
		{
			Debug.Log("atsidaro");
			for(int s = 0; s< doors.Count; s++)
			{
				doors[s].position = Vector3.Lerp(doors[s].position,new Vector3(doors_pos[s].x,(doors_pos[s].y-open_height),doors_pos[s].z),0.01f);
				if(doors[s].GetChild(0).GetComponent<AudioSource>()==null)
				{
					doors[s].GetChild(0).gameObject.AddComponent<AudioSource>();
					doors[s].GetChild(0).GetComponent<AudioSource>().spatialBlend = 1;
					doors[s].GetChild(0).GetComponent<AudioSource>().PlayOneShot(Resources.Load("Sound/lift_doors")as AudioClip);
				}
			}
		}
		// The next scene loads only after this object's sound stops. In cinematic mode the player
		// and camera objects are destroyed first.
		if(GoToNextLvl)
		{
			if(transform.GetComponent<AudioSource>() != null)
			{
				if(!transform.GetComponent<AudioSource>().isPlaying)
				{
					if(GoToNextLvl_cinematic)
					{
						Destroy(PC._mytransform.gameObject);
						Destroy(HackAndSlashCamera._myTransform.gameObject);
					}
					Application.LoadLevel(Application.loadedLevel+1);
				}
			}
		}
	}

	void uiTextSettup()
	{
		//2 level
		if(Application.loadedLevelName == "scene2h")
		{

			if(PlayerPrefs.GetInt("lang")==0)
			{
				uitext.text = "CRANE READY.";
			}
			if(PlayerPrefs.GetInt("lang")==1)
			{
				uitext.text = "КРАН ГОТОВ.";
			}
			if(PlayerPrefs.GetInt("lang")==2)
			{
				uitext.text = "Kranas aktyvuotas.";
			}
		}
		//3 end level
		if(Application.loadedLevelName == "scene3")
		{
			if(PlayerPrefs.GetInt("lang")==0)
			{
				uitext.text = "TO ENGINEERS.\nI LEFT A BATTERY TO CHARGE IN CASE THAT TOMORROW YOU WILL NEED THE ADDITIONAL POWER ON PLATFORM. NO NEED TO THANK. CHEERS. JIM.";
			}
			if(PlayerPrefs.GetInt("lang")==1)
			{
				uitext.text = "ДЛЯ ИНЖЕНЕРОВ.\nЯ ОСТАВИЛ АККУМУЛЯТОР, ЧТОБЫ ЗАРЯДИЛСЯ В СЛУЧАЕ, ЧТО ЗАВТРА, ВАМ НУЖНО ДОПОЛНИТЕЛЬНАЯ ПИТАНИЕ НА ПЛАТФОРМЕ. БЛАГОДАРИТЬ НЕНАДО . УРА. ДЖИМ.";
			}
			if(PlayerPrefs.GetInt("lang")==2)
			{
				uitext.text = "INŽINIERIAMS.\nAŠ PALIKAU AKUMULIATORIŲ KRAUTI TAM KAD RYT TURĖTUMĖTE ENERGIJĄ PLATFORMOJE. DĖKOTI NEREIKIA . Į SVEIKĄTĄ. DŽIMAS.";
			}
		}
	}

 }
