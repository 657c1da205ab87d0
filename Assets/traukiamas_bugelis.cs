/*
 * Lets the Player-tagged collider work the parent's BUGELIS. After one press of Interact inside
 * the trigger, the collider is held at standing_pos with the traukia animation. Holding Interact
 * then sets bugelis.start and plays a looping sound, while letting go freezes the animator and
 * clears bugelis.start. A NOTIFICATION prompt made in Start pulses while idle. A collider named
 * EXIT stops everything and disables the prompt, which is enabled again when that collider leaves.
 */
using UnityEngine;

public class traukiamas_bugelis : MonoBehaviour {

    public Transform standing_pos;
    public string sound = "bugelis_loop";

    public BUGELIS bugelis;

    private Transform pc;

    private bool traukimas;

    /// <summary>
    /// Private and not serialized, so it is still null when Start runs.
    /// </summary>
    private GameObject notification;
	void Start () {

        if (notification == null)
        {
            notification = Instantiate(Resources.Load("NOTIFICATION") as GameObject);
            notification.transform.parent = transform;
            notification.transform.localPosition = new Vector3(0, 1.3f, 0);
            // Replaces the prefab's radius, unlike an added offset.
            notification.GetComponent<SphereCollider>().radius = 30f;
        }

        // Overwrites any inspector value with the BUGELIS on the parent.
        bugelis = transform.parent.GetComponent<BUGELIS>();
	}
	
	void Update () {
	
	}

    void OnTriggerStay(Collider col)
    {
        if(col.tag == "Player")
       {
           if (!traukimas)
           {
               notification.GetComponent<NotificationController>().Show(true);
           }
           // Once set, traukimas stays true until the EXIT collider clears it.
           if (traukimas)
           {
               HackAndSlashCamera.pc_walk = false;
               pc = col.transform;
               pc.GetComponent<PC>().PCWALK_FIX = 0.3f;
               // Each frame the collider moves 10% of the remaining gap toward standing_pos.
               col.transform.position = Vector3.Lerp(col.transform.position, standing_pos.position, 0.1f);
               col.transform.rotation = Quaternion.Lerp(col.transform.rotation, standing_pos.rotation, 0.1f);
               col.GetComponent<Animator>().SetBool("traukia", true);

               if (TeamUtility.IO.InputManager.GetButton("Interact"))
               {
                   notification.GetComponent<NotificationController>().Hide();
                   col.GetComponent<PC>().allow_move = true;


                   // Sound and bugelis.start change only when the state flips, so holding Interact
                   // does not restart the loop each frame.
                   if (!bugelis.start)
                   {
                       // When the source has to be added it is made looping and fully 3D; a clip
                       // is loaded from Sound/ plus sound only if none is set.
                       if (transform.GetComponent<AudioSource>() == null)
                       {
                           gameObject.AddComponent<AudioSource>();
                           transform.GetComponent<AudioSource>().loop = true;
                           transform.GetComponent<AudioSource>().spatialBlend = 1;
                       }
                       if (!transform.GetComponent<AudioSource>().isPlaying)
                       {
                           if (transform.GetComponent<AudioSource>().clip == null)
                           {
                               transform.GetComponent<AudioSource>().clip = Resources.Load("Sound/" + sound) as AudioClip;
                           }

                           transform.GetComponent<AudioSource>().Play();
                       }

                       bugelis.start = true;
                   }
               }
               else
               {
                   notification.GetComponent<NotificationController>().Show(true);
                   Debug.Log(col.GetComponent<Animator>().speed);
                   // Letting go freezes the animator and blocks movement every frame until
                   // Interact is held again.
                   col.GetComponent<Animator>().speed = 0;
                   col.GetComponent<PC>().allow_move = false;
                   if (bugelis.start)
                   {
                       if (transform.GetComponent<AudioSource>().isPlaying)
                       {
                           transform.GetComponent<AudioSource>().Stop();
                       }
                       bugelis.start = false;
                   }
               }
           
           }
           else
           {
               // Not yet engaged: a press only sets traukimas, so the pull starts on the next
               // trigger-stay frame.
               if (TeamUtility.IO.InputManager.GetButton("Interact"))
               {
                   traukimas = true;
               }
           }
        }

        // Checked apart from the Player tag, so it runs every frame that collider stays and
        // releases pc only if a pull has stored one.
        if(col.name == "EXIT")
        {
            notification.GetComponent<NotificationController>().Disable();
            if (transform.GetComponent<AudioSource>() != null)
            {
                transform.GetComponent<AudioSource>().Stop();
            }
            traukimas = false;
            if (pc != null)
            {
                pc.GetComponent<PC>().allow_move = true;
                pc.GetComponent<Animator>().SetBool("traukia", false);
            }
        }

    }

    void OnTriggerExit(Collider col)
    {
        // Only the EXIT collider leaving re-enables the prompt; the Player leaving changes nothing
        // here, so traukimas persists.
        if (col.name == "EXIT")
        {
            notification.GetComponent<NotificationController>().Enable();
        }

    }
}
