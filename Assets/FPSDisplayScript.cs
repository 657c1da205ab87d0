/*
 * Counts frames over one-second windows of level time, and while SETTINGS.fps is 1 it draws the
 * last count in the bottom-right corner.
 */
using UnityEngine;

public class FPSDisplayScript : MonoBehaviour
{
	private float timeA;
	
	public  int   fps;
	public  int   lastFPS;
	
   void Start()
   {
		timeA = Time.timeSinceLevelLoad;
	}   

	
   void Update ()
   {

		if (Time.timeSinceLevelLoad - timeA <= 1)
        {
			fps++;
		}
        else
        {
			// The added one counts the frame that closes the window.
			lastFPS = fps + 1;
			timeA = Time.timeSinceLevelLoad;
			fps = 0;
		}
	}   

	void OnGUI()
	{
		if(SETTINGS.fps == 1)
		{
			GUI.Label (new Rect (Screen.width - 30, Screen.height - 60, 30, 30), "" + lastFPS);
		}
	}

}
