/*
 * On start, fires any assigned achievement, destroys the objects behind PC._mytransform and
 * HackAndSlashCamera._myTransform, then loads the next scene by build index.
 */
using UnityEngine;

public class next_LVL_LOAD : MonoBehaviour {
	public ACHIEVEMENT achievement;
	void Start () {
		if (achievement != null) {
			achievement._ACHIEVEMENT();
		}
		if(PC._mytransform!=null)
			Destroy( PC._mytransform.gameObject);
		if(HackAndSlashCamera._myTransform!=null)
			Destroy(HackAndSlashCamera._myTransform.gameObject);

		Application.LoadLevel( Application.loadedLevel+1);
	}
}
