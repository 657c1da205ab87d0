using UnityEngine;

/// <summary>
/// Hanging cargo. When dropStart is set (a lever sets it while allowDrop is on) it is let go:
/// unparented and given a Rigidbody, so it falls.
/// </summary>
public class moving_object_krovinys : MonoBehaviour {
	public bool allowDrop = true;
	public bool dropStart;

	void Update () {
		if (dropStart && GetComponent<Rigidbody>() == null) {
			transform.parent = null;
			gameObject.AddComponent<Rigidbody>();
		}
	}
}
