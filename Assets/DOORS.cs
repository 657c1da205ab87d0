using UnityEngine;

public class DOORS : MonoBehaviour {
	/// <summary>
	/// Position stored at Start and written back every frame, so physics or collisions cannot move
	/// the door. Moving it from another script only lasts until the next Update.
	/// </summary>
	Vector3 freeze;
	void Start () {
		freeze = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = (freeze);
	}
}
