/*
 * Applies DRAG as both the linear and angular drag of every Rigidbody on this object and its
 * children.
 */
using UnityEngine;

public class settup_rigids : MonoBehaviour {

	public int DRAG = 10;
	void Start () {
		foreach(Transform t in GetComponentsInChildren<Transform>()) {
			if(t.GetComponent<Rigidbody>() != null) {
				t.GetComponent<Rigidbody>().angularDrag = DRAG;
				t.GetComponent<Rigidbody>().drag = DRAG;
			}
		}
	}
}
