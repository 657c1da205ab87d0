/*
 * Hands an unparented "batery"-tagged collider that enters this trigger a floor height and a fall
 * flag on its moving_object. In Update it then turns that collider toward this object's rotation
 * and, with posFix, holds it on this object's x and z.
 */
using UnityEngine;
using TeamUtility.IO;

public class magnet_floor : MonoBehaviour {
	public float _floor = 5.5f;
	Transform obj;
	Quaternion _rotation;
	public bool NONFALL;
	public bool trigger = true;
	public bool POS = true;
	public bool posFix = true;

	float lrp;


	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		ROTATE ();
	}

	 void OnTriggerEnter(Collider col){
		// With trigger off, trigger colliders are ignored; a new entry replaces any battery that
		// is still turning.
		if( trigger || (!trigger && !col.isTrigger)){
			if ( col.tag == "batery" && col.transform.parent ==null) {
				col.GetComponent<moving_object> ()._floor = _floor;
				if (NONFALL) {
					col.GetComponent<moving_object> ()._FALL = false;
				} else {
					col.GetComponent<moving_object> ()._FALL = true;
				}
				_rotation = col.transform.rotation;
				obj = col.transform;
				lrp = 0;
			}

		}
	}
	void ROTATE(){
		if (obj != null) {
			if (POS) {
				lrp += Time.deltaTime;
				obj.rotation = Quaternion.Lerp (_rotation, transform.rotation, lrp);
				if (posFix) {
					obj.position = new Vector3 (transform.position.x, obj.position.y, transform.position.z);
				}
				// lrp restarts at each capture, so every battery turns over one second.
				if (lrp > 1) {
					obj = null;
				}
			}
		}
	}
}
