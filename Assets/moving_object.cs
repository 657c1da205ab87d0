/*
 * Update counts delay down and eases the block into a found socket. On arrival it fires the lights
 * and the HIDE/UNHIDE swap, then runs FALL. OnTriggerStay toggles pushing, drives the PC fields
 * and the block's position, and probes for a socket. FALL decides support from six ray pairs and
 * sets _air and the x/z target. magnet_floor and lulka_handle write _floor, _FALL, inAir, _X and
 * _Z from outside.
 */
using UnityEngine;
using TeamUtility.IO;

/// <summary>
/// Pushable battery. The player toggles pushing with Interact. The block follows the player at a
/// height set by inAir.y + _air + _floor. A ray down from child 2 finding a "LIZDAS" collider locks
/// it into that socket. Children 0 and 1 are the hand IK targets, and child 2 is the look and ray
/// point.
/// </summary>
public class moving_object : MonoBehaviour {
	public bool start;
	/// <summary>
	/// When set, the PC still latches onto the block, but the block no longer follows it.
	/// </summary>
	public bool force_stop;
	public Transform lizdas;
	public lights_ON lightOnScript;
	public GameObject HIDE;
	public GameObject UNHIDE;
	public bool ROTATE;

	public bool _FALL;
	GameObject notification;
	/// <summary>
	/// Index into QUEST_CALLS.tunnel_klapanai, marked true when this block seats in
	/// scene9a_remastered.
	/// </summary>
	public int klapanai;
	
	bool exit = true;

	private bool input_bug;

	public Transform _RAY;
	public Transform _RAY1;
	public Transform _RAY2;
	public Transform _RAY3;
	public Transform _RAY4;
	public Transform _RAY5;

	public float raylenght = 2.0f;


	public Vector3 inAir;
	/// <summary>
	/// 0 when the block is supported or FALL is off, -0.6 when it is unsupported; added to inAir.y
	/// and _floor to give the target height.
	/// </summary>
	public float _air;
	public float _floor;
	public float _X;
	public float _Z;
	void Start () {
		if (notification == null) {
			notification = Instantiate (Resources.Load ("NOTIFICATION") as GameObject);
			notification.transform.parent = transform;
			notification.transform.localPosition = new Vector3 (-0.3f, 1.5f, 0);
			notification.GetComponent<SphereCollider>().enabled = false;
		}
		inAir = transform.position;
		_X = transform.position.x;
		_Z = transform.position.z;

	}
	/// <summary>
	/// FALL sets this to 1 on a Magnet while pushing; while it is above 0, the push branch of
	/// OnTriggerStay stays active even after start is cleared.
	/// </summary>
	public float delay;
	void Update () {
		if (delay > 0) {
			delay -= Time.deltaTime;
		}
		if(delay<0){
			delay = 0;
		}

		if(lizdas!=null){
			start = false;
			// A factor of 0.03 per frame closes 3% of the remaining gap, so the easing speed
			// depends on frame rate.
			transform.rotation = Quaternion.Lerp(transform.rotation,lizdas.rotation,0.03f);
			transform.position = Vector3.Lerp(transform.position,lizdas.position,0.03f);
			// Adding the AudioSource below marks seating as done, so the arrival actions run once;
			// a block that already has an AudioSource never runs them.
			if(transform.GetComponent<AudioSource>()==null){
				Vector3 _pos = transform.position;
				// Arrival is judged by height alone: within 0.01 of the socket's y.
				if(_pos.y<lizdas.position.y+0.01f){
					if(lightOnScript!=null){
						lightOnScript.Lights_ON(true);
					}
					// In this scene, tunnel_klapanai entries 0 and 1 must both be set before HIDE
					// and UNHIDE swap; in other scenes they swap at once.
					if(Application.loadedLevelName=="scene9a_remastered"){
						QUEST_CALLS.tunnel_klapanai[klapanai]=true;

						if(QUEST_CALLS.tunnel_klapanai[0] && QUEST_CALLS.tunnel_klapanai[1]){
							if(UNHIDE!=null){
								UNHIDE.SetActive(true);
							}
							if(HIDE!=null){
								HIDE.SetActive(false);
							}
						}
					}else{
						if(UNHIDE!=null){
							UNHIDE.SetActive(true);
						}
						if(HIDE!=null){
							HIDE.SetActive(false);
						}
					}
					transform.gameObject.AddComponent<AudioSource>().spatialBlend = 1;
					transform.GetComponent<AudioSource>().PlayOneShot(Resources.Load("Sound/PLUG_BATERY")as AudioClip);
				}

			}

		}
		FALL ();
	}
	void OnTriggerStay(Collider col){
		if(col.GetComponent<PC>()!=null){
			col.GetComponent<PC>()._duck=false;
			if(InputManager.GetButton("Interact",PlayerID.One)){
				if(!input_bug){
					start = !start;
					input_bug = true;
				}
			}else{
				input_bug=false;
			}
			if(start || delay>0){
				if(col.GetComponent<PC>()!=null){
					print(col);
					// handle is set only when the push bool first turns on; lulka_handle skips
					// engaging while it is set.
					if(!col.GetComponent<Animator>().GetBool("push")){
						col.GetComponent<PC>().handle = this;
						col.GetComponent<Animator>().SetBool("push",true);
					}
					col.transform.LookAt(transform.GetChild(2).position);
					col.transform.eulerAngles = new Vector3(0,col.transform.eulerAngles.y,0);
					col.transform.position = Vector3.Lerp(col.transform.position,transform.position,0.01f);
					if(ROTATE){
						if(InputManager.GetAxis("Horizontal",PlayerID.One)>0){
							transform.eulerAngles = new Vector3(transform.eulerAngles.x,transform.eulerAngles.y-1,transform.eulerAngles.z);
						}
						if(InputManager.GetAxis("Horizontal",PlayerID.One)<0){
							transform.eulerAngles = new Vector3(transform.eulerAngles.x,transform.eulerAngles.y+1,transform.eulerAngles.z);
						}
					}
					col.GetComponent<PC>().handRotation = true;
					col.GetComponent<PC>().IK_Rhand = transform.GetChild(0);
					col.GetComponent<PC>().Rhand_weight+= Time.deltaTime*3;
					if(col.GetComponent<PC>().Rhand_weight>1){
						col.GetComponent<PC>().Rhand_weight =1;
					}
					col.GetComponent<PC>().IK_Lhand = transform.GetChild(1);
					col.GetComponent<PC>().Lhand_weight+= Time.deltaTime*3;
					if(col.GetComponent<PC>().Lhand_weight>1){
						col.GetComponent<PC>().Lhand_weight =1;
					}
					col.GetComponent<PC>().mylook = true;
					if(!force_stop){
							// Target height is inAir.y+_air+_floor: with inAir.y 1 and _floor 5.5,
							// that is 6.5 when supported or 5.9 when _air is -0.6; 30% of the gap
							// closes per call.
							transform.position = Vector3.Lerp(transform.position,new Vector3(col.transform.position.x,inAir.y+_air+_floor,col.transform.position.z),0.3f);
					}
				}
				RaycastHit hit;
				// Looks for a socket up to 3 units below.
				if(Physics.Raycast(transform.GetChild(2).position,Vector3.down, out hit, 3)){
					print(hit.collider.name);
					// Seating removes the Rigidbody, hides the notification and leaves the easing
					// to the lizdas branch in Update.
					if(hit.collider.name.Contains("LIZDAS")){
						lizdas = hit.collider.transform;
						start =false;
						Destroy(transform.GetComponent<Rigidbody>()	);
						notification.GetComponent<NotificationController>().Disable();

					}
				}
			}else{
				col.GetComponent<PC>().handRotation=false;
				col.GetComponent<PC>().mylook = false;
				col.GetComponent<Animator>().SetBool("push",false);
				col.GetComponent<PC>().handle = null;
			}
		}
	}
	void OnTriggerExit(Collider col){
		if(col.GetComponent<PC>()!=null){
			notification.GetComponent<NotificationController>().Deactivate();
			start = false;
			col.GetComponent<PC>().handRotation=false;
			col.GetComponent<PC>().mylook = false;
			col.GetComponent<Animator>().SetBool("push",false);
			col.GetComponent<PC>().handle = null;
			delay = 0;
		}
	}
	/// <summary>
	/// Entering resets the pushing state and delay as exit does, but shows the notification.
	/// </summary>
	void OnTriggerEnter(Collider col){
		if(col.GetComponent<PC>()!=null){
			notification.GetComponent<NotificationController>().Show(true);
			start = false;
			col.GetComponent<PC>().handRotation=false;
			col.GetComponent<PC>().mylook = false;
			col.GetComponent<Animator>().SetBool("push",false);
			col.GetComponent<PC>().handle = null;
			delay = 0;
		}
	}
	
	
	/// <summary>
	/// Each of the six pairs counts as support only when both its forward and back rays hit within
	/// 1.5, and any passing pair is enough. Because &amp;&amp; binds tighter than || and evaluation
	/// stops at the first passing pair, hit holds that pair's back-ray result, which the tag test
	/// reads.
	/// </summary>
	void FALL(){
		if(_FALL){
			Debug.DrawRay (_RAY.position, _RAY.TransformDirection(Vector3.forward)*1.5f);
			Debug.DrawRay (_RAY.position, _RAY.TransformDirection(Vector3.back)*1.5f);
			Debug.DrawRay (_RAY1.position, _RAY1.TransformDirection(Vector3.forward)*1.5f);
			Debug.DrawRay (_RAY1.position, _RAY1.TransformDirection(Vector3.back)*1.5f);
			Debug.DrawRay (_RAY2.position, _RAY2.TransformDirection(Vector3.forward)*1.5f);
			Debug.DrawRay (_RAY2.position, _RAY2.TransformDirection(Vector3.back)*1.5f);
			Debug.DrawRay (_RAY3.position, _RAY3.TransformDirection(Vector3.forward)*1.5f);
			Debug.DrawRay (_RAY3.position, _RAY3.TransformDirection(Vector3.back)*1.5f);
			Debug.DrawRay (_RAY4.position, _RAY4.TransformDirection(Vector3.forward)*1.5f);
			Debug.DrawRay (_RAY4.position, _RAY4.TransformDirection(Vector3.back)*1.5f);
			Debug.DrawRay (_RAY5.position, _RAY5.TransformDirection(Vector3.forward)*1.5f);
			Debug.DrawRay (_RAY5.position, _RAY5.TransformDirection(Vector3.back)*1.5f);
			RaycastHit hit;
			if (Physics.Raycast (_RAY.position, _RAY.TransformDirection(Vector3.forward),out  hit , 1.5f)
			    && Physics.Raycast (_RAY.position, _RAY.TransformDirection(Vector3.back), out hit,  1.5f )
			    ||
			    (Physics.Raycast (_RAY1.position, _RAY1.TransformDirection(Vector3.forward),out  hit , 1.5f )
			 && Physics.Raycast (_RAY1.position, _RAY1.TransformDirection(Vector3.back), out hit,  1.5f )
			    ||
			    (Physics.Raycast (_RAY2.position, _RAY2.TransformDirection(Vector3.forward),out  hit , 1.5f )
			 && Physics.Raycast (_RAY2.position, _RAY2.TransformDirection(Vector3.back), out hit,  1.5f )
			    ||
			    (Physics.Raycast (_RAY3.position, _RAY3.TransformDirection(Vector3.forward),out  hit , 1.5f)
			 && Physics.Raycast (_RAY3.position, _RAY3.TransformDirection(Vector3.back), out  hit, 1.5f  )
			     ||
			    (Physics.Raycast (_RAY4.position, _RAY4.TransformDirection(Vector3.forward),out  hit , 1.5f)
			 && Physics.Raycast (_RAY4.position, _RAY4.TransformDirection(Vector3.back), out hit,  1.5f  )
			 || 
			    Physics.Raycast (_RAY5.position, _RAY5.TransformDirection(Vector3.forward),out  hit , 1.5f)
			 && Physics.Raycast (_RAY5.position, _RAY5.TransformDirection(Vector3.back), out hit,  1.5f  )

			    )))))
				{
				// A Magnet keeps the block at full height and records its current x/z as the hold
				// point.
				if(hit.transform.tag == "Magnet"){
					_air = 0;
					_X = transform.position.x;
					_Z = transform.position.z;

				if(Arrange_floors.positions.Count>0){
					Arrange_floors.sort_positions(transform);
				}
					// Only while pushing, so moving off a magnet keeps the push going for up to a
					// second.
					if(start){
						delay = 1;
					}
				}else{
					// Support from anything but a Magnet counts as unsupported: pushing stops and
					// the block drops by 0.6.
					start = false;
					_air =-0.6f;
				}
			}else{
				_air =-0.6f;
				start=false;
			}
			// A nonempty Arrange_floors.positions overrides _X/_Z with its first entry's x/z;
			// either way, 10% of the gap closes per frame.
			if(Arrange_floors.positions.Count>0){
				transform.position =  Vector3.Lerp(transform.position,new Vector3(Arrange_floors.positions[0].position.x,inAir.y+_air+_floor,Arrange_floors.positions[0].position.z),0.1f);
			}else{
				transform.position =  Vector3.Lerp(transform.position,new Vector3(_X,inAir.y+_air+_floor,_Z),0.1f);
			}
		}else{
			_air = 0;
		}

	}
}
