/*
 * Runs an intro sequence from an Animator's float parameters. snap_cam picks which lookat
 * transform the camera follows, landing moves the PC transform from its start to lookat[3], and
 * hit drives a glass cutoff and a camera shake. A vignette is eased down from 1 to 0.319. When
 * landing reaches 1 it plays landing sounds and darkens a new SCREEN_UI, and once myaudio is
 * silent it destroys the camera object and loads the next level.
 */
using UnityEngine;
using System.Collections.Generic;

public class starting_scene : MonoBehaviour {
    public Animator anim;

    public List<Transform> lookat;

    public Transform PC;

    private Vector3 start_pos;

    public List<GameObject> kolbos;

	void Awake () {

        // Set in Awake, so they are in place before any Start runs.
        HackAndSlashCamera.ALT_POS = gameObject;
        HackAndSlashCamera.flw_trg = transform.GetChild(0);

        start_pos = PC.position;

        myaudio = GetComponent<AudioSource>();


	}
	
    public Renderer glass_hit;


    private AudioSource myaudio;

    public AudioSource underwater_audio;
    void Start()
    {
        Debug.Log(transform);
        HackAndSlashCamera._myTransform.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().intensity = 1;
       
    }


    private bool PLAYSOUND;

	void Update () {

        // Falls 0.5 per second from the 1 set in Start, so it reaches the 0.319 floor after about
        // 1.36 seconds.
        HackAndSlashCamera._myTransform.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().intensity -= Time.deltaTime / 2f;
        if (HackAndSlashCamera._myTransform.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().intensity < 0.319f)
        {
            HackAndSlashCamera._myTransform.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().intensity = 0.319f;
        }

        // The cast truncates, so 2.7 selects lookat[2].
        int snap = (int)anim.GetFloat("snap_cam");

        HackAndSlashCamera.flw_trg = lookat[snap];

        PC.position = Vector3.Lerp(start_pos, lookat[3].position, anim.GetFloat("landing"));

        // PLAYSOUND makes the landing sounds and screen darkening happen once.
        if (anim.GetFloat("landing") == 1 && !PLAYSOUND)
        {
            myaudio.PlayOneShot(Resources.Load("Sound/KOSEJA") as AudioClip);
            myaudio.PlayOneShot(Resources.Load("Sound/FALL") as AudioClip);

            Instantiate(Resources.Load("SCREEN_UI") as GameObject);
            screen_UI.darken_scr = true;
            PLAYSOUND = true;
        }

        // Checked every frame after landing, so the level changes once myaudio falls silent.
        if (anim.GetFloat("landing") == 1 && !myaudio.isPlaying)
        {
            Destroy(HackAndSlashCamera._myTransform.gameObject);
            Application.LoadLevel(Application.loadedLevel + 1);
        }



        if(anim.GetFloat("landing") > 0)
        {
            // Compared by clip name, so the flood sound is assigned and started only once.
            if (underwater_audio.clip.name != "WATER_FLOOD")
            {
                underwater_audio.clip = Resources.Load("Sound/WATER_FLOOD") as AudioClip;
                underwater_audio.Play();
            }
            
            kolbos[0].SetActive(false);
            kolbos[1].SetActive(true);
        }

        glass_hit.material.SetFloat("_Cutoff", anim.GetFloat("hit"));

        // hit_count starts at 1, so any change in hit from the last value, including the first
        // frame if hit is not 1, adds a shake and a glass sound.
        if (hit_count != anim.GetFloat("hit"))
        {
            shake = 0.1f;
            if (!myaudio.isPlaying)
            {
                myaudio.PlayOneShot(Resources.Load("Sound/HIT_GLASS_UNDERWATER") as AudioClip);
            }
            hit_count = anim.GetFloat("hit");
        }
       


        CAM_SHAKE();
	}

    private float shake;
    private float hit_count = 1;

    void CAM_SHAKE()
    {
        
        if (shake > 0)
        {

            // Shake decays by 1/3 per second, so a 0.1 jolt lasts about 0.3 seconds; each offset
            // is added to the current position rather than to a fixed base.
            shake -= Time.deltaTime / 3;

            float rand_x = Random.Range(-shake, shake);
            float rand_y = Random.Range(-shake, shake);
            float rand_z = Random.Range(-shake, shake);

            HackAndSlashCamera._myTransform.position = new Vector3(HackAndSlashCamera._myTransform.position.x + rand_x, HackAndSlashCamera._myTransform.position.y + rand_y, HackAndSlashCamera._myTransform.position.z + rand_z);
        }
    }
}
