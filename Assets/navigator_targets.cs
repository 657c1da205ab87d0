using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Steers this NavMeshAgent to the enemy closest to the player, not closest to this agent.
/// </summary>
public class navigator_targets : MonoBehaviour {
	public List<Transform> targets;
	public Transform pc;
	float Distance;
	void Start () {
		//Finding all enemies by tag and adding them to the target list.
		GameObject[] gos;
		gos = GameObject.FindGameObjectsWithTag("Enemy"); 
		foreach(GameObject go in gos){
			targets.Add(go.transform);
		}
		// Sorting uses pc, so PC._mytransform must be set before Start runs.
		pc = PC._mytransform;
		SortTargetdByDistance();


	}

	
	void Update () {


		if(targets.Count>0){
			for(int i = targets.Count-1; i>=0;i--){
				// Counting down, so a removal does not skip the element after it.
				if(targets[i] == null || targets[i].GetComponent<MobMovement>().DEATH || targets[i].GetComponent<MobMovement>().attack){
					targets.RemoveAt(i);
				}
			}
			SortTargetdByDistance();
			if(targets.Count>0 && targets[0] != null ){
				Distance = Vector3.Distance(targets[0].position,transform.position);
				transform.GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(targets[0].position); //Setting the target to the closer node
				if(targets[0].GetComponent<MobMovement>().DEATH){
					targets.RemoveAt(0);
				}

			}
		}
	}
	 void SortTargetdByDistance(){
		targets.Sort(delegate(Transform t1, Transform t2) {
			// Null entries compare as equal; Update removes them before sorting.
			if(t1!=null && t2!=null){
				return Vector3.Distance (t1.position, pc.position).CompareTo (Vector3.Distance (t2.position, pc.position));
			}	
				return 0;

		});

	}
		
 }
