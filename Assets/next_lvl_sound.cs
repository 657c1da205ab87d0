/*
 * When a "Player"-tagged collider enters, an AudioSource is added and a falling clip plays. While
 * it plays, PCanim's "scary" flag is set and HackAndSlashCamera.shake is kicked at random
 * intervals. Once it stops, the next scene loads if this object has a Collider; otherwise both
 * scary flags are cleared.
 */
using UnityEngine;

public class next_lvl_sound : MonoBehaviour {
	public bool scary1;
	public Vector2 shake= new Vector2(0.1f, 1f);
	/// <summary>
	/// Seconds left until the next shake, reset each time to a random value in shake.x..shake.y,
	/// which is 0.1 to 1 by default.
	/// </summary>
	private float random_shake=0.3f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Update does nothing until OnTriggerEnter has added the AudioSource.
		if(transform.GetComponent<AudioSource>()!=null)
		{
			if(transform.GetComponent<AudioSource>().isPlaying==false){
				if(transform.GetComponent<Collider>()!=null)
				{
					if(scary1)
					{
						HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera>().PCanim.SetBool("scary1",true);
					}
				 Application.LoadLevel(Application.loadedLevel+1);
				}
				else
				{
					HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera>().PCanim.SetBool("scary1",false);
					HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera>().PCanim.SetBool("scary",false);
				}
			}
			else
			{
				random_shake-=Time.deltaTime;
				if(random_shake<0){
				HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera>().PCanim.SetBool("scary",true);
					HackAndSlashCamera.shake=0.2f;
					random_shake=Random.Range(shake.x,shake.y);
				}
			}
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.tag=="Player")
		{
			transform.gameObject.AddComponent<AudioSource>();
			transform.GetComponent<AudioSource>().PlayOneShot(Resources.Load("Sound/train_fall1") as AudioClip);
		}
	}
}
