/*
 * Clicking switches the owning menu to the section named sectionName.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemHome : ItemBase {
	public string sectionName = "play";

	void Start () {
		OnClick.AddListener (()=>{

			manager.SetSection(sectionName);
				});
	}
	
}
