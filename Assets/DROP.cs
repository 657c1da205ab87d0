/*
 * Picks up ammunition: when a PC touches the trigger it plays a sound and adds this item's
 * magazines to the static GUN.magazines, capped at 10. With movetopos set, it follows its parent
 * 0.2 units above it, moving only when the parent's position changes.
 */
using UnityEngine;

public class DROP : MonoBehaviour {
	public bool movetopos;
	public int magazines=1;
	public bool _destroy=true;
	void Start () {
	}
	Vector3 postest;
	void Update () {

		if (movetopos) {
			if (postest!= transform.parent.position){
				transform.position = new Vector3 (transform.parent.position.x, transform.parent.position.y + 0.2f, transform.parent.position.z);
				postest = transform.parent.position;
			}
		}
	}

	void OnTriggerEnter(Collider col){
		if (col.GetComponent<PC> () != null) {
			if(transform.GetComponent<AudioSource>()==null)
				gameObject.AddComponent<AudioSource>();

			transform.GetComponent<AudioSource>().PlayOneShot((AudioClip)Resources.Load("Sound/take_ammo"));
				// Adding can overshoot, so the count is clamped afterwards: 9 plus 3 gives 12,
				// which becomes 10.
				if (GUN.magazines < 10) {
				GUN.magazines += magazines;
				}
			if(GUN.magazines >10){
					GUN.magazines = 10;
				}
			if (_destroy){
				if(transform.GetComponent<ParticleSystem>()!=null)
					transform.GetComponent<ParticleSystem>().loop=false;
				// Disabling the collider makes the pickup happen once, and stopping the loop lets
				// the particles die out.
				transform.GetComponent<Collider>().enabled=false;
			}
		}
	}
}
