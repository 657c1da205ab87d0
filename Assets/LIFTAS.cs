using UnityEngine;

/// <summary>
/// The lift. A CALL_LIFT or RECALL_LIFT switch sets on_call or on_recall and the height to reach
/// (require_floor_change); the lift then moves there at speed and clears both flags.
/// </summary>
public class LIFTAS : MonoBehaviour {
	public static bool on_call;
	public static bool on_recall;
	public static int require_floor_change;
	public float speed = 2;

	void Update () {
		if (on_call || on_recall) {
			float y = Mathf.MoveTowards(transform.position.y, require_floor_change, speed * Time.deltaTime);
			transform.position = new Vector3(transform.position.x, y, transform.position.z);
			if (y == require_floor_change) {
				on_call = false;
				on_recall = false;
			}
		}
	}
}
