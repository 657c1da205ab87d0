/*
 * On Awake, makes this transform HackAndSlashCamera.flw_trg and, if addTrigger is set, the PC
 * component's trigger.
 */
using UnityEngine;

public class on_awake : MonoBehaviour {
	public bool addTrigger;
	void Awake(){
	HackAndSlashCamera.flw_trg = this.transform;
	if (addTrigger) {
						PC._mytransform.GetComponent<PC>().trigger=this.transform;
				}
	}
}
