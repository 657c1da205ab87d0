using UnityEngine;

/// <summary>
/// A menu hint; UpdateNotification refreshes its translated texts after a binding changes.
/// </summary>
public class mNotification : MonoBehaviour {

	public void UpdateNotification(){
		foreach (TextTranslator t in GetComponentsInChildren<TextTranslator>(true)) {
			t.UpdateUI ();
		}
	}
}
