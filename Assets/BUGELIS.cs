using UnityEngine;

/// <summary>
/// The drive of a trolley or cable car: while start is set it carries its object along its forward
/// axis, speed units a frame, backwards when reverse is set.
/// </summary>
public class BUGELIS : MonoBehaviour {
	public bool start;
	public bool reverse;
	public float speed = 0.02f;

	void Update () {
		if (start) {
			transform.Translate(Vector3.forward * (reverse ? -speed : speed));
		}
	}
}
