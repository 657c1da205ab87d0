/*
 * Slides stumiamas from its starting position to this object's position over 3 seconds. If
 * rotatescript is set, it then raises that script's speed by 1 per second up to
 * max_rotation_speed.
 */
using UnityEngine;

public class stumeklis : MonoBehaviour {

    public Transform stumiamas;


    private Vector3 startpos;

    private float lerp;

    public rotate rotatescript;
    public int max_rotation_speed = 15;

	void Start () {

        startpos = stumiamas.position;
	}
	
	void Update () {

        lerp += Time.deltaTime / 3f;

        if (lerp > 1)
        {
            lerp = 1;
        }
	
       stumiamas.position =  Vector3.Lerp(startpos, transform.position, lerp);

       if (rotatescript != null)
       {
           // lerp is clamped to exactly 1, so this holds as soon as the slide ends.
           if (lerp == 1)
           {
               rotatescript.speed += Time.deltaTime;
               if (rotatescript.speed > max_rotation_speed)
               {
                   rotatescript.speed = max_rotation_speed;
               }
           }
       }

	}
}
