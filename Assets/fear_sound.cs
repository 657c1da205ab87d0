using UnityEngine;

/// <summary>
/// Music of a level; once MUTE is set it fades out over 4 seconds and stops.
/// </summary>
public class fear_sound : MonoBehaviour {
	public bool MUTE;

	void Update () {
		AudioSource music = GetComponent<AudioSource>();
		if (MUTE && music.isPlaying) {
			music.volume -= Time.deltaTime / 4f;
			if (music.volume <= 0) {
				music.Stop();
			}
		}
	}
}
