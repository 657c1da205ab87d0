using UnityEngine;

/// <summary>
/// Level reloads. RELOAD_LEVEL_ON_DEATH removes the dead player and the camera, which survive
/// loads, and loads the named level again, or the current one when the name is empty.
/// </summary>
public class LEVEL_LOAD : MonoBehaviour {

	public static void RELOAD_LEVEL_ON_DEATH(string level){
		if (PC._mytransform != null)
			Destroy(PC._mytransform.gameObject);
		if (HackAndSlashCamera._myTransform != null)
			Destroy(HackAndSlashCamera._myTransform.gameObject);
		if (level == string.Empty)
			Application.LoadLevel(Application.loadedLevel);
		else
			Application.LoadLevel(level);
	}
}
