/*
 * Moves this object down 1/4000 unit per frame in local space, so speed follows frame rate.
 */
using UnityEngine;

public class water_down : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {

        transform.Translate(Vector3.down / 4000f);
	}
}
