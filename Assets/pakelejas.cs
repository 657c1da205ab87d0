/*
 * Each frame lulka eases toward lulka_up or lulka_dwn depending on lulkaY, and lulkaaudio plays
 * whenever lulkaY flips. Horizontal movement of this object plays a motor clip on its own
 * AudioSource, which stops about 0.1 s after the movement ends.
 */
using UnityEngine;

public class pakelejas : MonoBehaviour {
	public bool lulkaY=true;
	bool lulkasound=true;
	public Transform lulka;
	public Transform lulka_up;
	public Transform lulka_dwn;
	public AudioSource lulkaaudio;
	private Vector3 cur_pos;
	public float curpos_timer;
	private AudioClip motorsound;

	// Use this for initialization
	void Start () {
		// Seeded from lulkaY so that nothing plays on the first frame.
		lulkasound=lulkaY;
		cur_pos =transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if (lulkaY) {

						// Covers 1% of the remaining distance each frame, so the approach slows
						// and only ever nears the target.
						lulka.transform.position=Vector3.Lerp(lulka.position,lulka_up.position,0.01f);
				} else {
						lulka.transform.position=Vector3.Lerp(lulka.position,lulka_dwn.position,0.01f);
				}
		if(lulkasound!=lulkaY)
		{
			lulkaaudio.Play();
			lulkasound=lulkaY;
		}

		// Only X and Z are compared, so purely vertical motion stays silent; each move re-arms the
		// 0.1 s timer.
		if (cur_pos.x != transform.position.x || cur_pos.z != transform.position.z) {
			curpos_timer=0.1f;
			if(transform.GetComponent<AudioSource>()==null)
			 transform.gameObject.AddComponent<AudioSource>();
				if(motorsound==null)
						motorsound=(Resources.Load("Sound/electric_motor") as AudioClip);
				if(transform.GetComponent<AudioSource>().isPlaying==false)
					transform.GetComponent<AudioSource>().PlayOneShot(motorsound);
				cur_pos =transform.position;
		}

		if (curpos_timer > 0) {
			curpos_timer -=Time.deltaTime;
			if (curpos_timer<0){
				transform.GetComponent<AudioSource>().Stop();
				curpos_timer =0;
			}
				}
	}
}
