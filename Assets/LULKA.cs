using UnityEngine;

/// <summary>
/// Cable car. Its handle sets reverse and speed; each frame they go to the car's drive
/// (bugelis_scrpt), whose start moves it.
/// </summary>
public class LULKA : MonoBehaviour {
	public BUGELIS bugelis_scrpt;
	public bool reverse;
	public float speed = 0.02f;

	void Update () {
		if (bugelis_scrpt != null) {
			bugelis_scrpt.reverse = reverse;
			bugelis_scrpt.speed = speed;
		}
	}
}
