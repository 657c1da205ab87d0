/*
 * Works a lever from a collider with a PC component that holds Interact inside the trigger. That
 * object is eased to the parent's pose, and its hand IK targets become the first two children.
 * Once the right hand is fully weighted, the lever tilts toward 25 degrees on X and movingObj
 * moves toward moPos. Past 24 degrees it can start a cargo drop and, the first time only, swaps
 * HIDE and UNHIDE and, in scene5a, sets QUEST_CALLS.tunnel_klapanai[klapan_nr]. Releasing Interact
 * lets Update ease everything back.
 */
using UnityEngine;
using TeamUtility.IO;
public class richagas : MonoBehaviour {
			public moving_object_krovinys cargo_script;
		private GameObject notification;
		public int klapan_nr;
		public GameObject HIDE;
		public GameObject UNHIDE;
		bool drag;
		public Transform movingObj;
		public Transform moPos;
		Vector3 startMoPos;
		// Use this for initialization
		void Start () {
			if(notification == null){
				notification = Instantiate(Resources.Load("NOTIFICATION") as GameObject,transform.GetChild(0).position,Quaternion.identity);
				notification.GetComponent<SphereCollider>().radius+=12;
			}
			if(movingObj!=null){
				// Kept so Update can return movingObj here whenever Interact is not held.
				startMoPos=movingObj.position;
			}
		}

		// Update is called once per frame
		void Update () {
			
			if(!InputManager.GetButton("Interact")){

				transform.localEulerAngles=Vector3.Lerp(transform.localEulerAngles,new Vector3(0,transform.localEulerAngles.y,0),0.1f);
				if(movingObj!=null){
					movingObj.position=Vector3.Lerp(movingObj.position,startMoPos,0.1f);
				}
			}
				
		}

		void OnTriggerStay(Collider col)
		{
			if(col.GetComponent<PC>()!=null)
			{
				if(InputManager.GetButton("Interact")){
					notification.GetComponent<NotificationController>().Hide();
					Debug.Log(col.GetComponent<Animator>().GetBool("pasilenkes"));
					// The clip and the flag change only on the first held frame, so holding
					// Interact does not replay the sound.
					if(col.GetComponent<Animator>().GetBool("pasilenkes")==false)
					{if(transform.GetComponent<AudioSource>() == null){
				transform.gameObject.AddComponent<AudioSource>();
			}
						transform.GetComponent<AudioSource>().PlayOneShot(Resources.Load("Sound/richagas1") as AudioClip);
						col.GetComponent<Animator>().SetBool("pasilenkes",true);
					}
					col.transform.rotation=Quaternion.Lerp(col.transform.rotation,transform.parent.rotation,0.1f);
					col.transform.position=Vector3.Lerp(col.transform.position,transform.parent.position,0.1f);
					col.GetComponent<PC>().handRotation=true;
					col.GetComponent<PC>().IK_Rhand=transform.GetChild(0);
					// The weight rises by 3 per second and is clamped at 1, reaching full after
					// about 0.33 s, or about 20 frames at 60 fps.
					col.GetComponent<PC>().Rhand_weight+=Time.deltaTime*3;
					if(col.GetComponent<PC>().Rhand_weight>1)
					{
						col.GetComponent<PC>().Rhand_weight=1;
					}
					col.GetComponent<PC>().IK_Lhand=transform.GetChild(1);
					col.GetComponent<PC>().Lhand_weight+=Time.deltaTime*3;
					if(col.GetComponent<PC>().Lhand_weight>1)
					{
						col.GetComponent<PC>().Lhand_weight=1;
					}
					if (col.GetComponent<PC>().Rhand_weight >= 1) {
						transform.localEulerAngles=Vector3.Lerp(transform.localEulerAngles,new Vector3(25,transform.localEulerAngles.y,0),0.1f);
					if(movingObj!=null){
						movingObj.position=Vector3.Lerp(movingObj.position,moPos.position,0.1f);
					}
					// Lerping 10% per frame only nears 25, so the threshold is 24. Starting from
					// 0, the remaining 25 × 0.9^n drops below 1 after 31 frames.
					if(transform.localEulerAngles.x > 24){
							if(cargo_script!=null)
							{
							if(cargo_script.allowDrop){
									cargo_script.dropStart=true;
								}
							}
							// drag is never cleared, so this block runs once per lever.
							if(drag==false){
								Debug.Log("WHGNN");
									if(HIDE!=null)
									 HIDE.SetActive(false);
									if(UNHIDE!=null)
									 UNHIDE.SetActive(true);
									if(Application.loadedLevelName=="scene5a")
									{
										QUEST_CALLS.tunnel_klapanai[klapan_nr]=true;
										QUEST_CALLS.Allow_tunnel_exit();
									}
									drag=true;
								}
							}
				}

				}
				else{
					notification.GetComponent<NotificationController>().Show(true);
					col.GetComponent<PC>().handRotation=false;
					col.GetComponent<PC>().mylook=false;
					if(col.GetComponent<Animator>().GetBool("pasilenkes")==true)
					{					transform.GetComponent<AudioSource>().PlayOneShot(Resources.Load("Sound/richagas1") as AudioClip);
						col.GetComponent<Animator>().SetBool("pasilenkes",false);
					}
					notification.GetComponent<NotificationController>().Show(true);
					if(drag){
						// After the lever has been used, the prompt is disabled once the lever is
						// back below 1 degree.
						if(transform.localEulerAngles.x<1){
							notification.GetComponent<NotificationController>().Disable();
						}
					}
				}
			}
		}

		void OnTriggerExit(Collider col){
			if(col.GetComponent<PC>()!=null)
			{
				notification.GetComponent<NotificationController>().Deactivate();
			}
		}
}
