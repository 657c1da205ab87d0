/*
 * Eases the material colour toward finish each frame and can randomize the Z rotation once at
 * Start.
 */
using UnityEngine;

public class color_lerp_timer : MonoBehaviour {
	public bool random_rotation = false;
	public Color start = Color.red;
	public Color finish = Color.black;

	void Start () {
		if (random_rotation) {
			transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y, Random.Range (-360, 360));
		}
	}
	
	void Update () {
		// Each frame covers 10% of the remaining difference, so the speed depends on frame rate.
		transform.GetComponent<Renderer>().material.color = Color.Lerp (transform.GetComponent<Renderer>().material.color, finish, 0.1f);
	}
}
