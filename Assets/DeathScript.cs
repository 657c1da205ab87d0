/*
 * Sets DEATH on any PC collider while it stays inside this trigger.
 */
using UnityEngine;

public class DeathScript : MonoBehaviour {


	void Start () {
	
	}
	
	void OnTriggerStay (Collider col){
		if (col.GetComponent<PC> () != null) {
			col.GetComponent<PC>().DEATH=true;
		}

	}
}
