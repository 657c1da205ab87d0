using UnityEngine;

/// <summary>
/// Turns this object to face target once one is set.
/// </summary>
public class IK_looker : MonoBehaviour {
	public Transform target;

	void LateUpdate () {
		if (target != null) {
			transform.LookAt(target.position);
		}
	}
}
