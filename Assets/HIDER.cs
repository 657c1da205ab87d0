/*
 * Swaps two objects while the player is inside the trigger: entering hides HIDE and shows UNHIDE,
 * and leaving restores them unless exit is false.
 */
using UnityEngine;

public class HIDER : MonoBehaviour
{

	public GameObject HIDE;
	public GameObject UNHIDE;
	public bool exit = true;


	void Start ()
	{
	}

	void Update () 
	{

	}

	void OnTriggerEnter(Collider col)
	{
		if (col.GetComponent<PC> () != null) 
		{
			if(HIDE != null)
			{
				HIDE.SetActive(false);
			}

			if(UNHIDE != null)
			{
				UNHIDE.SetActive(true);
			}
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (col.GetComponent<PC> () != null && exit) 
		{
			if(HIDE != null)
			{
				HIDE.SetActive(true);
			}
			
			if(UNHIDE != null)
			{
				UNHIDE.SetActive(false);
			}
		}
	}
}
