/*
 * Moves a player character step by step along this object's direct children, using them as
 * handholds. Start appends two empty objects at fixed local offsets under each child.
 * OnTriggerEnter stores the player and its position. Update reads the animator's "footsteps" value
 * to blend the player toward the current child's first child, and passes hand IK targets and
 * weights to PC. It advances counter once per completed step and lets the player go after the last
 * child. The object survives scene loads and destroys itself on "menu", on destroyOnLevel, or when
 * PC reports DEATH.
 */
using UnityEngine;

public class jump_to_object : MonoBehaviour {

	public Transform pc;
	private bool stop_lrp;
	public int counter;

	private Vector3 startPos = new Vector3();

	public float deathTimer = 5;

	public int cnt;

	public string destroyOnLevel = string.Empty;

	public GameObject notification;

	private Vector3 deadStop = Vector3.zero;

	void Start() {
		DontDestroyOnLoad (this);

		foreach (Transform o in transform) 
		{
		   if(o != transform)
			{
			GameObject g = new GameObject();
				g.transform.parent = o;
				g.transform.localPosition = new Vector3(-15.53f, -4.74f, 3.8f);

				GameObject h = new GameObject();
				h.transform.parent = o;
				h.transform.localPosition = new Vector3(-0.53f, 0.0f, 12.440f);

			}
			if(o.GetComponent<BoxCollider>() != null){
				Debug.Log (o);
				o.gameObject.SetActive (false);
				o.gameObject.SetActive (true);
			}
		}

	}

	// Update is called once per frame
	void Update () {

		if (Application.loadedLevelName == "menu") {

			Destroy(this.gameObject);
				
		} else {
			if (Application.loadedLevelName == this.destroyOnLevel || 
				PC._mytransform.GetComponent<PC> ().DEATH) {//provera za destroy
				Destroy (notification);
				Destroy (this.gameObject);
			}

		if (pc != null) {//ulaz u prekidac

				if(notification == null){
				
				notification = Instantiate(Resources.Load("NOTIFICATION") as GameObject, transform.position, Quaternion.identity);

					notification.transform.GetComponent<SphereCollider>().radius = 15.0f;
					notification.transform.GetComponent<NotificationController>().Show(true);

				}



				// The animator value is scaled by ten, so 0.05 becomes 0.5. A value of 0 starts a
				// new step, values between 0 and 1 blend the position, and exactly 1 completes the
				// step.
				float footsteps = pc.GetComponent<Animator>().GetFloat ("footsteps") * 10;
				pc.GetComponent<Animator>().SetBool("crought_b", true);
				if(footsteps == 0f) {
					startPos = pc.position;

					stop_lrp = false;
				}

				if(footsteps > 0f && ! stop_lrp && footsteps < 1f ){
					
					// With footsteps at 0.5, the player sits halfway between startPos and the
					// target. stop_lrp blocks blending after the step has completed.
					pc.position = Vector3.Lerp(startPos,transform.GetChild(counter).GetChild(0).position,footsteps);


					// The notification moves to the next child, clamped to the last one. With
					// three children and counter 2, cn stays 2.
					int cn = counter;
					if(counter < transform.childCount -1){
						cn = counter+1;
					}

					notification.transform.position = transform.GetChild(cn).position;


					
					notification.transform.GetComponent<NotificationController>().Show(true);
				
				}

				pc.GetComponent<PC> ().handRotation = false;

				// cnt follows counter only while "rght_hnd" is 0. This keeps the right-hand target
				// fixed while that hand is weighted.
				if(pc.GetComponent<Animator> ().GetFloat ("rght_hnd") == 0f){
					cnt = counter;
				}

				if(cnt <0){
					cnt = 0;
				}
				
				if(TeamUtility.IO.InputManager.GetAxis("Horizontal",TeamUtility.IO.PlayerID.One) > 0){
					pc.GetComponent<Animator> ().SetBool ("trn_lft", true);

					pc.position = transform.GetChild(cnt).GetChild(0).position;
					pc.GetComponent<PC> ().Lhand_weight = 0.0f;
				}else{
					pc.GetComponent<Animator> ().SetBool ("trn_lft", false);
				}

				pc.GetComponent<PC> ().IK_Rhand = transform.GetChild (cnt);
				pc.GetComponent<PC> ().Rhand_weight = pc.GetComponent<Animator> ().GetFloat ("rght_hnd");

				

				if(TeamUtility.IO.InputManager.GetButton("Interact",TeamUtility.IO.PlayerID.One)){
					pc.GetComponent<Animator>().SetBool("crought_c", true);
				}else{
					pc.GetComponent<Animator>().SetBool("crought_c", false);
				}

				if(footsteps == 1f ){
					pc.GetComponent<PC> ().IK_Lhand = transform.GetChild(cnt).GetChild(1);

				if(!pc.GetComponent<Animator> ().GetBool ("trn_lft")){

						// The left-hand weight rises by 3 per second and is capped at 1, so going
						// from 0 to full takes about a third of a second.
						pc.GetComponent<PC> ().Lhand_weight += Time.deltaTime*3f;
				   } 

					if(pc.GetComponent<PC> ().Lhand_weight > 1f){
						pc.GetComponent<PC> ().Lhand_weight = 1.0f;
					}

					// stop_lrp makes the increment happen once per step. It is cleared again only
					// when footsteps returns to 0.
					if(! stop_lrp) {
						counter++;
						deathTimer = 3f;
						deadStop = Vector3.zero;

						// With three children, counter reaching 3 releases the player and resets
						// both indices.
						if(counter > transform.childCount- 1) {

							Destroy(notification);

							pc.GetComponent<Animator>().SetBool("crought_b", false);

							pc = null;
							counter = 0;
							cnt = 0;
						}
						stop_lrp = true;
					}

					// deathTimer is reset to 3 on each advance. Once it runs out, the player is
					// pinned to the position captured the first time it expired.
					deathTimer -= Time.deltaTime;
					if(deathTimer < 0) {
						if(deadStop == Vector3.zero) {
							deadStop = pc.position;
						}
						pc.position = deadStop;

					}
				}
			}


					
	}



	}

	void OnTriggerEnter(Collider col) {

		if (col.GetComponent<PC>() != null) {

			pc = col.transform;
			startPos = pc.position;
		}

	}



}
