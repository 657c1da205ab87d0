/*
 * Keeps camera_sphere mirrored below the water plane from the camera each frame, and spawns a
 * splash where a Player-tagged collider enters the water.
 */
using UnityEngine;

public class WATER_REFLECTION_ZG : MonoBehaviour {

    public Transform camera_sphere;
    GameObject watersplash;

    // Use this for initialization
    void Start () {
	    watersplash = Resources.Load("WATER_SPLASH_BIG") as GameObject;
    }
	
	// Update is called once per frame
	void Update () {
        if (camera_sphere == null)
        {
            camera_sphere = HackAndSlashCamera._myTransform.GetChild(1);
        }

        float diff = HackAndSlashCamera._myTransform.position.y - transform.position.y;
        // Mirrors through the surface height: a camera at y 7 over water at y 2 gives diff 5 and a
        // sphere at y -3.
        camera_sphere.position = new Vector3(HackAndSlashCamera._myTransform.position.x, transform.position.y - diff, HackAndSlashCamera._myTransform.position.z);
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            // create splash
            Instantiate(watersplash, new Vector3(col.transform.position.x, transform.position.y, col.transform.position.z), Quaternion.identity);
        }
    }
}
