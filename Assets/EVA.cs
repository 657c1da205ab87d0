using UnityEngine;

public class EVA : MonoBehaviour {

	Animator anim;
	public float animspeed=2;
	// Use this for initialization
	void Start () {
		anim=transform.GetComponent<Animator>();
		// Applied once in Start; later changes to animspeed have no effect.
		anim.speed=animspeed;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
