/*
 * Plays one footstep sound for each step the character's Animator marks. Start fills the clip
 * lists and makes sure an AudioSource exists. Update reads the footsteps and plummets curves, and
 * oneshot keeps it to one sound per mark until the curve moves off that value.
 */
using UnityEngine;
using System.Collections.Generic;


public class FOOTSTEPS : MonoBehaviour
{

	public Animator anim;
	public List<AudioClip> footsteps_concrete = new List<AudioClip>();
	public List<AudioClip> footsteps_water = new List<AudioClip>();
	public List<AudioClip> footsteps_metal = new List<AudioClip>();
	public List<AudioClip> footsteps_underwater = new List<AudioClip>();
	public float maxpich = 1;
	public float minpich = 0.1f;

    public Transform torsepos;
    GameObject watersplash;

	bool oneshot;

	public PC pc_script = new PC ();


	void Start () 
	{
        watersplash = Resources.Load ("WATER_SPLASH") as GameObject;

		// Loads up to four clips per surface, numbered from 1. Missing files are skipped, so a
		// list can hold fewer than four, placed after any clips set in the Inspector.
		for (int i = 0; i < 4; i++)
		{
			AudioClip obj = Resources.Load ("Sound/footstep" + (i + 1)) as AudioClip;
			if(obj != null)
			{
				footsteps_concrete.Add(obj);
			}
		}

		for (int i = 0; i < 4; i++)
		{
			AudioClip obj = Resources.Load ("Sound/water_footstep" + (i + 1)) as AudioClip;
			if(obj != null)
			{
				footsteps_water.Add(obj);
			}
		}

		for (int i = 0; i < 4; i++)
		{
			AudioClip obj = Resources.Load ("Sound/metal_footstep" + (i + 1)) as AudioClip;
			if(obj != null)
			{
				footsteps_metal.Add(obj);
			}
		}

		for (int i = 0; i < 4; i++)
		{
			AudioClip obj = Resources.Load ("Sound/underwater_crowl" + (i + 1)) as AudioClip;
			if(obj != null)
			{
				footsteps_underwater.Add(obj);	
			}
		}

		if(anim == null) anim = transform.GetComponent <Animator>();
		if(transform.GetComponent<AudioSource>() == null)
		{
			// A spatialBlend of 1 makes the added source fully 3D.
			gameObject.AddComponent<AudioSource>().spatialBlend = 1;
		}
	}

	public void Update()
	{
        RaycastHit hit;

		// Runs when ground lies within 1.5 units below the torso, or while either curve is
		// positive. If the ray misses, hit.collider is null, the type stays empty and the plain
		// clip plays.
		if(Physics.Raycast(torsepos.position, Vector3.down, out hit, 1.5f) 
		   || anim.GetFloat("footsteps") > 0 || anim.GetFloat("plummets") > 0)
		{

			// These are exact float matches, so a step fires only while footsteps reads 0.1 or 0.2
			// (metal) or plummets reads 0.1. Any other value rearms oneshot.
			if(anim.GetFloat("footsteps") == 0.1f 
			   || anim.GetFloat("footsteps") == 0.2f || anim.GetFloat("plummets") == 0.1f)
			{
				if(!oneshot)
				{
					string type = string.Empty;
					if(hit.collider != null)
					{
						type = hit.collider.tag;
					}
					if(anim.GetFloat("plummets") == 0.1f)
					  type = "underwater";

					FOOTSTEPS_CONCRETE(type);
				}
			}
			else
			{
				oneshot = false;
			}
		}
	}
	

	void FOOTSTEPS_CONCRETE(string type)
	{
		// One index picks from every list used below, so the water, metal and underwater lists
		// need at least as many clips as the concrete list.
		int rand_fp_c = Random.Range(0, footsteps_concrete.Count);

        // With the defaults 1 and 0.1 the pitch falls in 0.9 to 1.1, and a metal step adds 4,
        // giving 4.9 to 5.1.
        float pich_rand = Random.Range(maxpich - minpich, maxpich + minpich);

        float metal_pich = 0;

        if (anim.GetFloat("footsteps") == 0.2f)
        {
            metal_pich = 4;
			type = "metal";
        }

		transform.GetComponent<AudioSource>().pitch = pich_rand + metal_pich;


		if(type != "underwater")  transform.GetComponent<AudioSource>().PlayOneShot(footsteps_concrete[rand_fp_c]);
		else transform.GetComponent<AudioSource>().PlayOneShot(footsteps_underwater[rand_fp_c]);

        // This reads as water, or as underwater while not diving, and either case layers the water
        // clip over the base clip.
        if (type == "water"  || type == "underwater" && !pc_script.DIVE)
		{
            transform.GetComponent<AudioSource>().PlayOneShot(footsteps_water[rand_fp_c]);

            if(type == "underwater" && !pc_script.DIVE)
            {
			Instantiate(watersplash, pc_script.right_hand.position, Quaternion.identity);
                Instantiate(watersplash, pc_script.left_hand.position, Quaternion.identity);
            }
		}
		if(type == "metal")
		{
			transform.GetComponent<AudioSource>().PlayOneShot(footsteps_metal[rand_fp_c]);
		}

		oneshot = true;
	}
	
}
