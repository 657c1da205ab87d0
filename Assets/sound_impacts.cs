/*
 * Plays random clips from sounds through one AudioSource and picks a new clip and pitch whenever
 * nothing is playing. Once muted, by MUTE, by a PC touch or by the level named mute_lvl, it fades
 * the volume out and destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class sound_impacts : MonoBehaviour {

    public List<AudioClip> sounds;
    public bool MUTE;
    public string mute_lvl;

    public float maxpich = 1;
    public float minpich = 0.5f;

    public float spatialblend = 1;

    public bool allowMute = true;

	void Start () {
        if (transform.GetComponent<AudioSource>() == null)
        {
            gameObject.AddComponent<AudioSource>();
        }

       transform.GetComponent<AudioSource>().spatialBlend = spatialblend;
        // Layer 2 is Unity's built-in Ignore Raycast layer.
        gameObject.layer = 2;
	}
	
	void Update () {

        

        if (!transform.GetComponent<AudioSource>().isPlaying)
        {

            // The integer Random.Range excludes the upper bound, so every index in sounds can be
            // picked.
            int f = Random.Range(0, (sounds.Count));

            // With the defaults 1 and 0.5, the pitch falls between 0.5 and 1.5.
            float picc = Random.Range(maxpich - minpich, maxpich + minpich);
            transform.GetComponent<AudioSource>().pitch = picc;
            transform.GetComponent<AudioSource>().clip = sounds[f];
            transform.GetComponent<AudioSource>().Play();
        }
        mute();
	}

    void mute()
    {
        if (transform.GetComponent<AudioSource>() != null)
        {
            if (Application.loadedLevelName == mute_lvl || !transform.GetComponent<AudioSource>().isPlaying || MUTE)
            {
                // From full volume the fade takes 4 seconds; the object is destroyed when the
                // volume hits 0 or the clip stops.
                transform.GetComponent<AudioSource>().volume -= Time.deltaTime / 4f;
                if (transform.GetComponent<AudioSource>().volume <= 0 || !transform.GetComponent<AudioSource>().isPlaying)
                {
                    Destroy(gameObject);
                }
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player" && allowMute)
        {
            MUTE = true;
        }
    }
}
