/*
 * Spawns a copy of SPARKLE at this pose whenever the countdown runs out, then waits a random time
 * between time.x and time.y seconds.
 */
using UnityEngine;

public class sparkles : MonoBehaviour {

    public GameObject SPARKLE;

    private float Timer;
    public Vector2 time = new Vector2(0.1f, 3);
    
	void Start () {
	
	}
	
	void Update () {

        Timer -= Time.deltaTime;
        if (Timer < 0)
        {
            Instantiate(SPARKLE, transform.position, transform.rotation);
            Timer = Random.Range(time.x, time.y);
        }
	}
}
