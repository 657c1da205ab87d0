using UnityEngine;

/// <summary>
/// Lift door with two sliding panels (children 0 and 1). While the player's hands drag them,
/// STABILIZE_DOORS keeps each panel on its track: only its local x may change.
/// </summary>
public class LIFT_DOOR : MonoBehaviour {
	Vector3[] start_pos = new Vector3[2];
	Quaternion[] start_rot = new Quaternion[2];

	void Awake () {
		for (int i = 0; i < 2; i++) {
			start_pos[i] = transform.GetChild(i).localPosition;
			start_rot[i] = transform.GetChild(i).localRotation;
		}
	}

	public void STABILIZE_DOORS(){
		for (int i = 0; i < 2; i++) {
			Transform door = transform.GetChild(i);
			door.localPosition = new Vector3(door.localPosition.x, start_pos[i].y, start_pos[i].z);
			door.localRotation = start_rot[i];
		}
	}
}
