/*
 * Toggles the flashlight: each press flips the collider and makes the light, the first child and
 * screen_UI._light follow it. While the collider is on, monsters inside it are sent toward this
 * object's root.
 */
using UnityEngine;
using TeamUtility.IO;

public class FLASHLIGHT : MonoBehaviour {
	/// <summary>
	/// Latch set on the first frame of a press and cleared on release, so holding the button
	/// toggles only once.
	/// </summary>
	bool input_bug=false;


	void Start () {
	
	}
	

	void Update () {
		if (InputManager.GetButton ("Flashlight",PlayerID.One)){
			if(input_bug==false){
				transform.GetComponent<Collider>().enabled=!transform.GetComponent<Collider>().enabled;
				transform.GetComponent<Light>().enabled=transform.GetComponent<Collider>().enabled;
				transform.GetChild(0).gameObject.active=transform.GetComponent<Collider>().enabled;
				screen_UI._light=transform.GetComponent<Collider>().enabled;
				input_bug=true;
			}
		}else{
			input_bug=false;
		}
	}

	void OnTriggerStay(Collider col){
		if(col.GetComponent<MobMovement>()!=null){
			Debug.Log(transform.root);
			if(col.GetComponent<MobMovement>().target==null){
				col.GetComponent<MobMovement>().target = transform.root;
				col.GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(transform.root.position);
			}
			// A mob already chasing something tagged Player keeps that target, and any other
			// target is replaced by this root.
			if(col.GetComponent<MobMovement>().target!=null && col.GetComponent<MobMovement>().target.tag != "Player"){
				col.GetComponent<MobMovement>().target = transform.root;
				col.GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(transform.root.position);
			}
		}
	}
}
