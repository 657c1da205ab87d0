/*
 * Runs a one-time helmet pickup. A prompt spawned in Awake asks for Fire1, and after the press,
 * while the player stays in the trigger, the hit_scafander animation plays and its curve values
 * drive the scene changes until the object destroys itself. Separately, Update sets the player's
 * Animator layer 1 while air remains and the helmet is off.
 */
using UnityEngine;
using TeamUtility.IO;


public class GetHelm : MonoBehaviour
{
	bool start;
	public GameObject HIDE1;
	public GameObject HIDE2;
	public GameObject UNHIDE1;
	public GameObject UNHIDE2;
	public LIFT_DOOR liftdoorScript;
	public Transform HELM;
	public sound_impacts soundsScript;
	public fear_sound musicsrcipt;
	public float air = 10;

	GameObject notification;

	void Awake ()
	{

		if(notification == null)
		{
			notification = Instantiate(Resources.Load("NOTIFICATION") as GameObject,
			                           transform.GetChild(0).position,
			                           transform.GetChild(0).rotation);
		}
			notification.GetComponent<NotificationController>().key = "Fire1";
		// Enlarges the prompt's sphere trigger radius by 7.
		notification.GetComponent<SphereCollider>().radius += 7;
		notification.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		
		
	}

	void Update ()
	{
		if(air > 0)
		{
		if(!PC._mytransform.GetComponent<PC>().HELM.active)
		{
		if(!PC._mytransform.GetComponent<Animator>().GetBool("hit_scafander"))
		{
		// Layer 1 has full weight until the hit_scafander animation starts, then it is cleared.
		PC._mytransform.GetComponent<Animator>().SetLayerWeight(1, 1);
		}
			
		else
		{
		PC._mytransform.GetComponent<Animator>().SetLayerWeight(1, 0);
		}

		if(air < 0 && soundsScript != null) soundsScript.enabled = false;
		}
		}
	}

	void OnTriggerStay (Collider col)
	{
		if (col.GetComponent<PC> () != null) {

			if(!start)notification.GetComponent<NotificationController>().Show(true);

			if(InputManager.GetButton("Fire1", PlayerID.One))
			{
				// start latches on the first press, so the button need not be held, but the
				// sequence advances only while the player stays in the trigger and is alive.
				start = true;
				notification.GetComponent<NotificationController>().Disable();
			}
			if (start && !PC._mytransform.GetComponent<PC>().DEATH) {
				HackAndSlashCamera.pc_walk = false;

				// The player is snapped to this object on every step of the sequence.
				col.transform.position = transform.position;
				col.GetComponent<Animator> ().SetBool ("hit_scafander", true);			
				// The curve marks three exact points: 0.1 swaps the first pair and enables the
				// lift door script, 0.2 keeps the helmet in the right hand, and 0.3 finishes.
				if (col.GetComponent<Animator> ().GetFloat ("hit_scafander_curve") == 0.1f) 
				{
					if(HIDE1 != null)
					{
					HIDE1.SetActive (false);
					}

					if(UNHIDE1 != null)
					{
					UNHIDE1.SetActive (true);
					}

					if(liftdoorScript != null)
					{
						liftdoorScript.enabled = true;
					}
				
				}

				if (col.GetComponent<Animator> ().GetFloat ("hit_scafander_curve") == 0.2f) 
				{
					HELM.position = col.GetComponent<PC>().right_hand.position;
					HELM.rotation = col.GetComponent<PC>().right_hand.rotation;
				}

				if (col.GetComponent<Animator> ().GetFloat ("hit_scafander_curve") == 0.3f) {
					if(HIDE2 != null)
					{
					HIDE2.SetActive (false);
					}

					if(UNHIDE2 != null)
					{
					UNHIDE2.SetActive (true);
					}
					PC.myLight.gameObject.SetActive(true);
					col.GetComponent<PC>().HELM.SetActive(true);
					col.GetComponent<Animator> ().SetBool ("hit_scafander", false);

					if(musicsrcipt != null) musicsrcipt.MUTE = true;
					if(soundsScript != null) soundsScript.enabled = false;

					col.GetComponent<AudioSource>().PlayOneShot(
						Resources.Load("Sound/air_sound") as AudioClip);

					// Destroying the pickup ends the sequence, so it runs only once.
					Destroy (gameObject);
				}
			}
		}
	}
	void OnTriggerExit (Collider col)
	{
		if (col.GetComponent<PC> () != null) {

			notification.GetComponent<NotificationController>().Deactivate();
		}
	}
}
