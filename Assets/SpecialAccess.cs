/*
 * Lets the player pick up this object. While a PC stays in its trigger, a notification shows, and
 * holding Interact ramps the PC's right-hand IK weight by three per second, so starting from 0 the
 * hand reaches the object after about a third of a second. Then a sound plays, the camera shakes,
 * and the object loses its physics and is parented to the right hand. From then on Update counts
 * finish down: at 0 it clears the animator's hand bool, and half a second later it toggles UNHIDE,
 * HIDE and HIDE1 and destroys itself.
 */
using UnityEngine;
using TeamUtility.IO;


public class SpecialAccess : MonoBehaviour  {

    public Transform take;
    private Animator pcanim;

    public string soundName = "metal_swich1";
    float finish = 3;
    public GameObject UNHIDE;
    public GameObject HIDE;
    public GameObject HIDE1;

    GameObject notification;

	// Use this for initialization
	void Start () {
        if (notification == null)
        {
            // Parented to this object so it follows it and is destroyed along with it.
            notification = Instantiate(Resources.Load("NOTIFICATION") as GameObject, transform.position, Quaternion.identity);
            notification.transform.parent = transform;
        }
    }

    void Update()
    {

        if (take != null)
        {
            finish -= Time.deltaTime;
            if (finish < 0)
            {
                pcanim.SetBool("hand", false);

                if (finish < -0.5f)
                {
                    if (UNHIDE != null)
                        UNHIDE.SetActive(true);
                    if (HIDE != null)
                        HIDE.SetActive(false);
                    if (HIDE1 != null)
                        HIDE1.SetActive(false);
                    Destroy(gameObject);      
                }
            }
        }

    }

    void OnTriggerStay(Collider col)
    {

        if (col.GetComponent<PC>() != null)
        {
            notification.GetComponent<NotificationController>().Show(true);
            col.GetComponent<PC>()._duck = false;
            // !take keeps an object that is already held from being grabbed again.
            if (InputManager.GetButton("Interact", PlayerID.One) && !take)
            {
                // stop PC hand IK rotation
                col.GetComponent<PC>().handRotation = false;

                // set IK hand to hold this object
                col.GetComponent<PC>().IK_Rhand = transform;

                // increment IK weight
                col.GetComponent<PC>().Rhand_weight += Time.deltaTime * 3;

                // when IK is fully transformed to hold the object
                if (col.GetComponent<PC>().Rhand_weight > 1)
                {
                    // play sound clip
                    if (transform.GetComponent<AudioSource>() == null)
                    {
                        transform.gameObject.AddComponent<AudioSource>();
                    }
                    // The sound, shake and notification change are skipped while a clip is still
                    // playing.
                    if (!transform.GetComponent<AudioSource>().isPlaying)
                    {
                        transform.GetComponent<AudioSource>().PlayOneShot(Resources.Load("Sound/" + soundName) as AudioClip);

                        HackAndSlashCamera.shake = 0.1f;

                        notification.GetComponent<NotificationController>().Disable();
                    }

                    // The joint goes before the Rigidbody it is attached to. Dropping physics and
                    // the collider lets the object ride the hand without being simulated.
                    if (transform.GetComponent<CharacterJoint>() != null)
                        Destroy(transform.GetComponent<CharacterJoint>());
                    Destroy(transform.GetComponent<Rigidbody>());
                    Destroy(transform.GetComponent<BoxCollider>());

                    pcanim = col.GetComponent<Animator>();
                    pcanim.SetBool("hand", true);

                    // set parent
                    transform.parent = col.GetComponent<PC>().right_hand;
                    take = col.GetComponent<PC>().right_hand;
                    transform.position = take.position;
                    transform.rotation = take.rotation;
                    // Overrides the world placement above with a fixed offset in hand space and no
                    // local rotation.
                    transform.localPosition = new Vector3(-0.16f, 0.056f, 0.133f);
                    transform.localEulerAngles = Vector3.zero;

                    // Sets the weight back to exactly 1 after the ramp overshot it.
                    col.GetComponent<PC>().Rhand_weight = 1;
                }
            }
        }
    }
}
