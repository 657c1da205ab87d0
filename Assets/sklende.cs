/*
 * Lets a collider with a PC component turn this object by holding Interact inside its trigger. The
 * PC is eased to the parent's pose, its right and left hand IK targets are set to child
 * transforms, and the object spins about its local z axis. Each time the child at rotationcnt
 * drops below the child two places after it, one turn is counted and the grips move to the next
 * pair. After RotationCount turns it either loops or finishes: it sets quest flags, toggles HIDE
 * and UNHIDE and locks itself through reset. A NOTIFICATION prompt made in Start follows trigger
 * and input state, and bugelis and lulkaScript are switched along with the grip.
 */
using UnityEngine;

public class sklende : MonoBehaviour {

    /// <summary>
    /// Turns needed to finish; the last turn reads the child at RotationCount + 1, so at least
    /// RotationCount + 2 children are needed.
    /// </summary>
    public int RotationCount = 5;
    /// <summary>
    /// Private and not serialized, so it is still null when Start runs and a new prompt is made
    /// there.
    /// </summary>
    private GameObject notification;
    public bool rotate;
    public bool start;
    /// <summary>
    /// Index of the child used as the right-hand grip; the left-hand grip is the child two places
    /// later.
    /// </summary>
    public int rotationcnt;

    public bool search_parent = true;
    /// <summary>
    /// Given to lulkaScript.reverse while gripping; its negation is given on release or finish.
    /// </summary>
    public bool lulkareverse = true;
    public string soundName = "metal_scrap";

    /// <summary>
    /// While true, Interact cannot start a grip; it is set on finish or by EXIT_SKLENDE and cleared
    /// only by the non_reset countdown.
    /// </summary>
    private bool reset;

    public int klapan_nr;
    public int _direction = 0;
    /// <summary>
    /// Per-frame z step in degrees, falling from 0 toward -2 and then snapping back to 0.
    /// </summary>
    private float _rot;

    void Start()
    {
       if (notification == null)
       {
           notification = Instantiate(Resources.Load("NOTIFICATION") as GameObject);
           notification.transform.parent = transform;
           notification.transform.localPosition = new Vector3(0, 0, 0);

           // With a bugelis, the prompt is moved under the grandparent; setting parent keeps its
           // world position, so it stays here but no longer follows this object's spin.
           if (bugelis != null)
           {
               notification.transform.parent = transform.parent.parent;
           }
           // Adds to the prefab's own radius rather than replacing it.
           notification.GetComponent<SphereCollider>().radius += 22f;
       }
    }

    /// <summary>
    /// When true, reaching RotationCount only wraps rotationcnt to 0 and the grip carries on.
    /// </summary>
    public bool LOOP;
    void OnTriggerStay(Collider col)
    {
        if (col.GetComponent<PC>() != null)
        {
            // With allowExit, letting go of Interact releases the PC at once, even in the middle
            // of a turn.
            if (allowExit && !TeamUtility.IO.InputManager.GetButton("Interact"))
            {
                if (lulkaScript != null)
                {
                    lulkaScript.reverse = !lulkareverse;
                }
                col.GetComponent<PC>().mylook = false;
                col.GetComponent<Animator>().SetBool("pasilenkes", false);
                start = false;
            }

            // The re-arm countdown only advances while the PC stays inside the trigger; when it
            // drops below zero the lock is lifted. Example: 2 s is set at finish, so after about
            // two seconds inside, Interact works again.
            if (non_resetTime > 0)
            {
                non_resetTime -= Time.deltaTime;
                if (non_resetTime < 0)
                {
                    reset = false;
                    non_resetTime = 0;
                }
            }

            // Holding Interact starts or keeps the grip. Otherwise the prompt is shown again every
            // frame, which does nothing once it has been disabled.
            if (TeamUtility.IO.InputManager.GetButton("Interact") && !reset)
            {
                notification.GetComponent<NotificationController>().Hide();
                start = true;

                // A new turn starts only when not already rotating and the right hand has nearly
                // let go, so the sound is not replayed every frame.
                if (!rotate && col.GetComponent<PC>().Rhand_weight < 0.1f)
                {
                    if (GetComponent<AudioSource>() == null)
                    {
                        // Added as fully 3D on first use; the finish sound later plays through
                        // this same source.
                        gameObject.AddComponent<AudioSource>().spatialBlend = 1;
                    }
                    // Varies the pitch by up to 10% either way.
                    float picc = Random.Range(0.9f, 1.1f);
					GetComponent<AudioSource>().pitch = picc;
					GetComponent<AudioSource>().PlayOneShot(Resources.Load("Sound/"+soundName) as AudioClip);
                    rotate = true;
                }
            }
            else
            {
                notification.GetComponent<NotificationController>().Show();
            }

            // Each frame the PC moves 10% of the remaining gap toward the parent's position and
            // rotation.
            if (start)
            {
                pc = col.transform;
                col.transform.position = Vector3.Lerp(col.transform.position, transform.parent.position, 0.1f);
                col.transform.rotation = Quaternion.Lerp(col.transform.rotation, transform.parent.rotation, 0.1f);
                col.GetComponent<Animator>().SetBool("pasilenkes", true);

                col.GetComponent<PC>().handRotation = true;
                if (rotate)
                {
                    col.GetComponent<PC>().IK_Rhand = transform.GetChild(rotationcnt);
                    // The weight climbs at 3 per second, so it reaches 1 in about a third of a
                    // second.
                    col.GetComponent<PC>().Rhand_weight += Time.deltaTime * 3f;
                }

                // Once the hand is fully weighted, bugelis and lulkaScript are engaged and, with
                // search_parent, the PC is reparented under the grandparent; the weight is then
                // clamped to exactly 1.
                if (col.GetComponent<PC>().Rhand_weight > 1)
                {
                    rotate = true;

                    if (bugelis != null)
                    {
                        if(lulkaScript != null)
                        {
                            lulkaScript.reverse = lulkareverse;
                        }
                        bugelis.start = true;
                        if (search_parent)
                        {
                            col.transform.parent = transform.parent.parent;
                        }
                    }
                    col.GetComponent<PC>().Rhand_weight = 1;
                    
                }
               
                if (rotate)
                {
                    col.GetComponent<PC>().IK_Lhand = transform.GetChild(rotationcnt + 2);
                    col.GetComponent<PC>().Lhand_weight += Time.deltaTime * 3f;
                }


                // The left hand repeats the same steps, so either hand reaching full weight
                // engages bugelis.
                if (col.GetComponent<PC>().Lhand_weight > 1)
                {
                    rotate = true;

                    if (bugelis != null)
                    {
                        if (lulkaScript != null)
                        {
                            lulkaScript.reverse = lulkareverse;
                        }

                        if (search_parent)
                        {
                            col.transform.parent = transform.parent.parent;
                        }
                        bugelis.start = true;
                    }
                    col.GetComponent<PC>().Lhand_weight = 1;
                }

                col.GetComponent<PC>().mylook = true;

                if (rotate)
                {
                    // Spinning needs an exact 1, which the clamp above produces.
                    if (col.GetComponent<PC>().Rhand_weight == 1)
                    {

                        // At 60 fps _rot falls about 0.033 per frame and reaches -2 after about 60
                        // frames; by then the z angle has moved roughly 60 degrees, and the step
                        // snaps back to 0, so the spin speeds up and restarts.
                        _rot += Time.deltaTime * (-2);

                        if (_rot < -2)
                        {
                            _rot = 0;
                        }

                        transform.localEulerAngles = new Vector3(0, 0, transform.localEulerAngles.z + _rot);


                    }

            
             
                        Vector3 _pos = transform.GetChild(rotationcnt).position;



                        // A turn counts when the right grip child is lower in world height than
                        // the left grip child; rotate and bugelis stop and the grips shift to the
                        // next pair. This check runs even before the hand is fully weighted.
                        if (_pos.y < transform.GetChild(rotationcnt + 2).position.y)
                        {
                            rotate = false;
                            if (bugelis != null)
                            {
                                bugelis.start = false;
                            }
                            rotationcnt++;
                            if (rotationcnt >= RotationCount)
                            {
                                
                                if (!LOOP)
                                {
                                    start = false;
                                    col.GetComponent<PC>().handRotation = false;
                                    // Only these three scenes record the quest flag at index
                                    // klapan_nr and call Allow_tunnel_exit.
                                    if (Application.loadedLevelName == "scene3c" || Application.loadedLevelName == "scene4" || Application.loadedLevelName == "scene5a")
                                    {
                                        QUEST_CALLS.tunnel_klapanai[klapan_nr] = true;
                                        QUEST_CALLS.Allow_tunnel_exit();
                                    }
                                    col.GetComponent<PC>().mylook = false;
                                    col.GetComponent<Animator>().SetBool("pasilenkes", false);
                                    if (lulkaScript != null)
                                    {
                                        lulkaScript.reverse = !lulkareverse;
                                    }

                                    if (UNHIDE != null)
                                    {
                                        UNHIDE.SetActive(true);

                                    }
                                    if (HIDE != null)
                                    {
                                        HIDE.SetActive(false);
                                    }
                                    reset = true;
                                    // Without non_reset the finish is final: a sound plays and the
                                    // prompt is disabled. With it, a 2 s countdown later lifts the
                                    // lock.
                                    if (non_reset == false)
                                    {
                                        GetComponent<AudioSource>().PlayOneShot(Resources.Load("Sound/refresh_metal") as AudioClip);
                                        notification.GetComponent<NotificationController>().Disable();
                                    }
                                    else
                                    {
                                        non_resetTime = 2f;
                                    }
                                }

                                
                                // Runs for LOOP as well, so a looping object cycles through the
                                // same child pairs again.
                                rotationcnt = 0;

                             
                            }
                        }

                    
                }
            }
            else
            {
                // No grip is active, so the PC's hand, look and bend flags are cleared every frame
                // it stays inside.
                col.GetComponent<PC>().handRotation = false;
                col.GetComponent<PC>().mylook = false;
                col.GetComponent<Animator>().SetBool("pasilenkes", false);
            }
        }
    }
    /// <summary>
    /// Set while gripping; EXIT_SKLENDE uses it to release the PC and skips the release while it is
    /// still null.
    /// </summary>
    private Transform pc;
    /// <summary>
    /// Leaving drops the grip pose but keeps rotate and rotationcnt, so progress on a turn survives
    /// stepping out.
    /// </summary>
    void OnTriggerExit(Collider col)
    {
        if (col.GetComponent<PC>() != null)
        {
           
            notification.GetComponent<NotificationController>().Deactivate();


            start = false;
            col.GetComponent<PC>().handRotation = false;
            col.GetComponent<PC>().mylook = false;
            col.GetComponent<Animator>().SetBool("pasilenkes", false);
          
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<PC>() != null)
        {
           
            notification.GetComponent<NotificationController>().Show();
        }

        // Any collider whose name contains EXIT_SKLENDE shuts this object down, whether a PC is
        // present or not.
        if (col.name.Contains("EXIT_SKLENDE"))
        {
            EXIT_SKLENDE();
        }
    }

    public BUGELIS bugelis;
    public GameObject HIDE;
    public GameObject UNHIDE;

    /// <summary>
    /// Sets reset without starting a countdown, so the object stays locked unless a countdown is
    /// already pending.
    /// </summary>
    void EXIT_SKLENDE()
    {
        notification.GetComponent<NotificationController>().Disable();
        if (pc != null)
        {
            LOOP = false;
            start = false;
            pc.GetComponent<PC>().handRotation = false;
            pc.GetComponent<PC>().mylook = false;
            pc.GetComponent<Animator>().SetBool("pasilenkes", false);
            reset = true; 
        }
    }

    public bool allowExit;
    public bool non_reset;
    public LULKA lulkaScript;
    private float non_resetTime;
}
