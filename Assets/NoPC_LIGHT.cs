/*
 * A trigger zone that reacts only to objects with a PC component. In the default mode, entering
 * turns off the player's light, shows an interference text chosen by interference_category in the
 * language stored under "lang", and makes Update fade PC's shared material emission toward black.
 * Leaving restores the light and fades the emission back to yellow. With Warning set, the zone
 * only shows or hides a fixed warning text. In both modes, entering and leaving swap HIDE and
 * UNHIDE, and entering can point lookPC at the player.
 */
using UnityEngine;
using System.Collections.Generic;


public class NoPC_LIGHT : MonoBehaviour 
{

	public int interference_category;
	/// <summary>
	/// The three lists are parallel, one per "lang" value (0, 1 and 2). Index 3 is the warning
	/// text, and interference_category picks from the others, so it must stay in the range 0 to 4.
	/// </summary>
	List<string> warningName = new List<string>
	{
		"electromagnetic interference",
		"electromagnetic interference",
		"foe alert",
		"Adam does not want to go ahead without lighting!",
		"unidentified anomaly"
	};
	List<string> warningNameRU = new List<string>
	{
		"электромагнитные помехи",
		"электромагнитные помехи",
		"враг недалеко ",
		"Адам не хочет идти вперед без освещения!",
		"неопознанная аномалия"
	};
	List<string> warningNameLT = new List<string>
	{
		"Elektromagnetiniai trugdžiai",
		"Elektromagnetiniai trugdžiai",
		"priešas netoli",
		"Adomas nenori eiti tolyn be apšvietimo!",
		"neatpažinta anomalija"
	};
	bool _active=true;
	
	public bool Warning;//ar jjama be sviesos ir radijo, negalima 
	public GameObject HIDE;
	public GameObject UNHIDE;
	public IK_looker lookPC;
	/// <summary>
	/// A lerp factor of 0.1 each frame closes 10% of the remaining gap, so after 10 frames the
	/// emission is about 65% of the way there (1 - 0.9^10). Because this runs every frame from the
	/// start, the emission is pulled toward yellow even before the zone is entered.
	/// </summary>
	void Update () {
		
		if(!_active)
		{
			PC.mymaterial.SetColor("_EmissionColor",Color.Lerp(PC.mymaterial.GetColor("_EmissionColor"),Color.black,0.1f));
		}
		else
		{
			PC.mymaterial.SetColor("_EmissionColor",Color.Lerp(PC.mymaterial.GetColor("_EmissionColor"),Color.yellow,0.1f));
		}
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.transform.GetComponent<PC>() != null)
		{
			if(HIDE != null)HIDE.SetActive(true);
			if(UNHIDE != null)UNHIDE.SetActive(false);
			if(lookPC != null)lookPC.target = col.transform;

			if(!Warning)
			{
			PC.myLight.gameObject.SetActive(false);
			_active = false;
			screen_UI.show_interference = true;

				// PlayerPrefs.GetInt returns 0 for a missing key, so English is the default; any
				// other value sets no text.
				if(PlayerPrefs.GetInt("lang")==0)
				{
					screen_UI.interferenceTXT = warningName[interference_category];
				}
				if(PlayerPrefs.GetInt("lang")==1)
				{
					screen_UI.interferenceTXT = warningNameRU[interference_category];
				}
				if(PlayerPrefs.GetInt("lang")==2)
				{
					screen_UI.interferenceTXT = warningNameLT[interference_category];
				}
			}
			else
			{
				screen_UI.show_warning = true;
				if(PlayerPrefs.GetInt("lang")==0)
				{
					screen_UI.warningTXT = warningName[3];
				}
				if(PlayerPrefs.GetInt("lang")==1)
				{
					screen_UI.warningTXT = warningNameRU[3];
				}
				if(PlayerPrefs.GetInt("lang")==2)
				{
					screen_UI.warningTXT = warningNameLT[3];
				}
			}
		}
	}
	void OnTriggerExit(Collider col)
	{
		if(col.transform.GetComponent<PC>() != null)
		{
			if(HIDE != null)HIDE.SetActive(false);
			if(UNHIDE != null)UNHIDE.SetActive(true);

			if(!Warning)
			{
				PC.myLight.gameObject.SetActive(true);
				_active = true;
				screen_UI.show_interference = false;
			}
			else
			{
				screen_UI.show_warning = false;
			}
		}
	}
}
