using UnityEngine;

/// <summary>
/// Third-person camera. It registers itself on Awake, follows target from behind at heigth, width
/// and walkDistanceCash (plus X_ADD and Y_ADD), or sits at ALT_POS, and looks at flw_trg when one is
/// set. The mouse turns it; while pc_walk is set the player turns with it.
/// </summary>
public class HackAndSlashCamera : MonoBehaviour {
	public static Transform _myTransform;
	public static Transform _PC;
	public static GameObject test;
	public static Transform flw_trg;
	public static GameObject ALT_POS;
	public static bool pc_walk;
	public static float shake;
	public static float heigth = 2;
	public static float width = 0.5f;
	public static float walkDistanceCash = 2;
	public static float X_ADD;
	public static float Y_ADD;
	public static float DIRECTIONvalue;
	public static float ANIMdirection;
	public static float Look_timer;

	public Transform target;
	public GameObject LOOK_CURSOR;
	public Animator PCanim;
	public float xSpeed = 200;
	public int INVERT_V;
	float yaw;
	float pitch;
	float distance = 2;

	void Awake () {
		_myTransform = transform;
		// Kept across loads with the player, which makes it only once.
		DontDestroyOnLoad (this);
		// The aim point the player, the pistol and the head look at, far ahead of the camera.
		test = new GameObject ("CAMERA_TEST");
		test.transform.parent = transform;
		test.transform.localPosition = new Vector3 (0, 0, 20);
		INVERT_V = PlayerPrefs.GetInt ("invert_mouse");
	}

	void LateUpdate () {
		if (PCanim == null && _PC != null) {
			PCanim = _PC.GetComponent<Animator> ();
		}
		ANIMdirection = Mathf.Lerp (ANIMdirection, DIRECTIONvalue, 0.1f);
		Look_timer += Time.deltaTime;
		if (target == null) {
			return;
		}
		yaw += Input.GetAxisRaw ("Mouse X") * xSpeed * 0.02f;
		pitch = Mathf.Clamp (pitch - Input.GetAxisRaw ("Mouse Y") * xSpeed * 0.02f * (INVERT_V == 1 ? -1 : 1), -40, 60);
		distance = Mathf.Lerp (distance, walkDistanceCash, 0.1f);
		if (ALT_POS != null) {
			transform.position = ALT_POS.transform.position;
		} else {
			// heigth is measured from the feet; the target cursor sits 1.8 above them.
			transform.position = target.position + Quaternion.Euler (pitch, yaw, 0) * new Vector3 (width + X_ADD, heigth + Y_ADD - 1.8f, -distance);
		}
		transform.LookAt (flw_trg != null ? flw_trg.position : target.position);
		if (shake > 0) {
			shake -= Time.deltaTime;
			transform.position += new Vector3 (Random.Range (-shake, shake), Random.Range (-shake, shake), 0);
		}
		if (pc_walk && _PC != null) {
			_PC.rotation = Quaternion.Lerp (_PC.rotation, Quaternion.Euler (0, yaw, 0), 0.1f);
		}
		// LOOK_CURSOR's child faces the player's straight ahead, so its local yaw tells how far
		// an aim taken with LOOK_CURSOR is from it.
		if (LOOK_CURSOR != null && _PC != null) {
			LOOK_CURSOR.transform.GetChild (0).rotation = _PC.rotation;
		}
	}
}
