using UnityEngine;

public class rotate : MonoBehaviour {
	public float speed=1;
	public int reduce_rot=1;
	public bool random_spd;
	// Use this for initialization
	void Start () {
		if (random_spd) {
						// Random speed picks between a third of speed and the full speed.
						speed=Random.Range(speed/3,speed);
				}
	}
	
	// Update is called once per frame
	void Update () {
		// Integer reduce_rot divides the per-frame step; 0 would give an infinite vector.
		transform.Rotate(Vector3.down/reduce_rot*speed);
	}
}
