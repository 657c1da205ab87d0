/*
 * Keeps the MovieTexture on this renderer's material running by stopping and replaying it on any
 * frame it is found not playing.
 */
using UnityEngine;

public class video_texture : MonoBehaviour {

   

	void Start () {

    }
	
    public video_texture tex;
	void Update () {
        if (transform.GetComponent<Renderer>() != null)
        {
            Renderer rend = GetComponent<Renderer>();
            MovieTexture movie = (MovieTexture)rend.material.mainTexture;

            if (!movie.isPlaying)
            {
                Debug.Log("nonoplay");
                movie.Stop();
                movie.Play();
            }
        }
	}
}
