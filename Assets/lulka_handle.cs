/*
 * While a collider with a PC component stays in this trigger, Interact toggles start. When start
 * is on, the code draws that collider onto the handle and ramps the PC hand targets. Once the
 * right-hand weight is full, it steers lulkaskript from the Vertical axis and the sign of the
 * Animator "speed", gated by two rays. Separately, Update pins krovinys at cargoPos until an exit
 * made while engaged sets _cargoExit. It then slides the cargo to cargoExitPos and hands it back
 * to its own moving_object.
 */
using UnityEngine;
using TeamUtility.IO;

public class lulka_handle : MonoBehaviour {

	/// <summary>
	/// Edge latch: OnTriggerStay runs every physics step, so a held Interact flips start once per
	/// press, not on every step.
	/// </summary>
	private bool input_bug;
	public bool start;
	public LULKA lulkaskript;
	public bool reverse;
	public Transform raycast_looker;
	public Transform raycast_looker1;

	public float ray_long = 2.0f;
	public float lulkaSpeed = 0.02f;
	public string soundName = "bugelis_loop";
	public Transform krovinys;
	GameObject notification;
	public Transform cargoPos;
	public Transform cargoExitPos;


	void Start () {
		if (notification == null) {
			// Spawned at child 0 and parented so it moves with the handle; children 0 and 1 are
			// also used as the hand targets.
			notification = Instantiate (Resources.Load ("NOTIFICATION") as GameObject, transform.GetChild (0).position, Quaternion.identity);
			notification.transform.parent = transform;
		}
		if (krovinys != null) {
			// Disabled so the cargo's own Update does not move it while KROVINYS pins it to
			// cargoPos.
			krovinys.GetComponent<moving_object> ().enabled = false;
		}
		if (transform.GetComponent<AudioSource> () == null) {
			transform.gameObject.AddComponent<AudioSource> ();
			transform.GetComponent<AudioSource> ().spatialBlend = 1.0f; 
			transform.GetComponent<AudioSource> ().clip = Resources.Load ("Sound/" + soundName) as AudioClip;
		}
	}


	void Update () {
		KROVINYS ();
	}
	void OnTriggerStay(Collider col){
		if (col.name.Contains ("KICK_HANDLE")) {
			start = false;
		}
		if(col.GetComponent<PC>()!=null){
			col.GetComponent<PC>()._duck=false;
			notification.GetComponent<NotificationController>().Show(true);
			if(InputManager.GetButton("Interact",PlayerID.One)){
				if(!input_bug){
					start = !start;
					input_bug = true;
				}
			}else{
				input_bug=false;
			}
			if(start){
				// Skipped while PC.handle is set; moving_object assigns itself there while a block
				// is being pushed.
				if(col.GetComponent<PC>().handle == null){
					if(!col.GetComponent<Animator>().GetBool("tempia")){
						col.GetComponent<Animator>().SetBool("tempia",true);
					}
					// A factor of 1 snaps the rotation to the handle's at once, while the position
					// closes 10% of the remaining gap per call, e.g. 1 unit away leaves 0.9, then
					// 0.81.
					col.transform.rotation = Quaternion.Lerp(col.transform.rotation,transform.rotation,1.0f);
					col.transform.position = Vector3.Lerp(col.transform.position,transform.position,0.1f);

					col.GetComponent<PC>().handRotation = true;
					col.GetComponent<PC>().IK_Rhand = transform.GetChild(0);
					// In a physics callback Time.deltaTime is the fixed step, so at 0.02 s the
					// weight gains 0.06 per call and passes 1 on call 17; clamped back to 1
					// afterwards, it stays above 1 on every later call, so the steering block runs
					// each call.
					col.GetComponent<PC>().Rhand_weight+= Time.deltaTime*3;
					if(col.GetComponent<PC>().Rhand_weight>1){
						col.GetComponent<PC>().PCWALK_FIX = 0.1f;
						if(InputManager.GetAxis("Vertical",PlayerID.One)!=0){
							if(!transform.GetComponent<AudioSource>().isPlaying){
								transform.GetComponent<AudioSource>().Play();
							}
							lulkaskript.bugelis_scrpt.start = true;
						}
						if(InputManager.GetAxis("Vertical",PlayerID.One)==0){
							if(transform.GetComponent<AudioSource>().isPlaying){
								transform.GetComponent<AudioSource>().Stop();
							}
							lulkaskript.bugelis_scrpt.start = false;
						}
						// Both rays must be clear, otherwise bugelis_scrpt.start is cleared again
						// after the Vertical check. reverse swaps which local axis counts as
						// ahead: without it a negative speed probes back and sets
						// lulkaskript.reverse true; with it a negative speed probes forward and
						// sets it false.
						if(!reverse){
							if (col.GetComponent<Animator> ().GetFloat ("speed") < 0) {
								Debug.DrawRay (raycast_looker.position, raycast_looker.TransformDirection (Vector3.back) * ray_long);
								if (!Physics.Raycast (raycast_looker.position, raycast_looker.TransformDirection (Vector3.back), ray_long) && !Physics.Raycast (raycast_looker1.position, raycast_looker1.TransformDirection (Vector3.back), ray_long)) {
									lulkaskript.reverse = true;
								} else {
									lulkaskript.bugelis_scrpt.start = false;
								}
							} else {
								Debug.DrawRay (raycast_looker.position, raycast_looker.TransformDirection (Vector3.forward) * ray_long);
								if (!Physics.Raycast (raycast_looker.position, raycast_looker.TransformDirection (Vector3.forward), ray_long) && !Physics.Raycast (raycast_looker1.position, raycast_looker1.TransformDirection (Vector3.forward), ray_long)) {
									lulkaskript.reverse = false;
									lulkaskript.speed = lulkaSpeed;
								} else {
									lulkaskript.bugelis_scrpt.start = false;
								}
							}
						}else{
							if (col.GetComponent<Animator> ().GetFloat ("speed") < 0) {
								Debug.DrawRay (raycast_looker.position, raycast_looker.TransformDirection (Vector3.forward) * ray_long);
								if (!Physics.Raycast (raycast_looker.position, raycast_looker.TransformDirection (Vector3.forward), ray_long) && !Physics.Raycast (raycast_looker1.position, raycast_looker1.TransformDirection (Vector3.forward), ray_long)) {
									lulkaskript.reverse = false;
								} else {
									lulkaskript.bugelis_scrpt.start = false;
								}
							} else {
								Debug.DrawRay (raycast_looker.position, raycast_looker.TransformDirection (Vector3.back) * ray_long);
								if (!Physics.Raycast (raycast_looker.position, raycast_looker.TransformDirection (Vector3.back), ray_long) && !Physics.Raycast (raycast_looker1.position, raycast_looker1.TransformDirection (Vector3.back), ray_long)) {
									lulkaskript.reverse = true;
									lulkaskript.speed = lulkaSpeed;
								} else {
									lulkaskript.bugelis_scrpt.start = false;
								}
							}
						}
							col.GetComponent<PC>().Rhand_weight =1;
					}
					col.GetComponent<PC>().IK_Lhand = transform.GetChild(1);
					col.GetComponent<PC>().Lhand_weight+= Time.deltaTime*3;
					if(col.GetComponent<PC>().Lhand_weight>1){
						col.GetComponent<PC>().Lhand_weight =1;
					}
				
				}
				
			}else{
				// Runs on every stay call while not engaged, so the sound and bugelis_scrpt.start
				// stay off.
				transform.GetComponent<AudioSource>().Stop();
				col.GetComponent<PC>().handRotation=false;
				col.GetComponent<PC>().mylook = false;
				col.GetComponent<Animator>().SetBool("tempia",false);
				lulkaskript.bugelis_scrpt.start = false;
			}
		}
	}
	void OnTriggerExit(Collider col){
		if(col.tag == "Player"){
			notification.GetComponent<NotificationController>().Deactivate();
			// Leaving while engaged with cargo still attached starts the cargo's release; start is
			// then cleared, so returning needs a new Interact press.
			if(krovinys!=null && start){
				_cargoExit = true;
			}
			start = false;
			col.GetComponent<PC>().handRotation=false;
			col.GetComponent<PC>().mylook = false;
			col.GetComponent<Animator>().SetBool("tempia",false);
			lulkaskript.bugelis_scrpt.start = false;
		}
	}
	public bool _cargoExit;
	/// <summary>
	/// Release progress from 0 to 1; growing by deltaTime/2 per frame, it takes about two seconds.
	/// </summary>
	float cargoexitTimer;
	void KROVINYS(){
		if (krovinys != null) {
			if(!_cargoExit){
				krovinys.position = cargoPos.position;
				krovinys.rotation = cargoPos.rotation;
				krovinys.GetComponent<moving_object> ().enabled = false;
			}else{
				krovinys.position = Vector3.Lerp(cargoPos.position,cargoExitPos.position,cargoexitTimer);
				krovinys.rotation = Quaternion.Lerp(cargoPos.rotation,cargoExitPos.rotation,cargoexitTimer);
				cargoexitTimer+=Time.deltaTime/2;
				// Gives moving_object the exit spot as its base height and x/z target, then
				// clearing krovinys ends all further work here.
				if(cargoexitTimer>1){
					krovinys.GetComponent<moving_object> ().enabled = true;
					krovinys.GetComponent<moving_object> ().inAir = cargoExitPos.position;
					krovinys.GetComponent<moving_object> ()._X = cargoExitPos.position.x;
					krovinys.GetComponent<moving_object> ()._Z = cargoExitPos.position.z;
					krovinys = null;
				

				}
			}


		}
	}
}
