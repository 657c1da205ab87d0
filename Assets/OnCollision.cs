/*
 * On hitting anything without a PC component, spawns explosionPrefab at the first contact point,
 * aligned to the surface normal. When mobTarget is set, it also makes this transform MobMovement's
 * _primaryTarget and sets _PR_TRG_TM to 2. Hitting the player sets DEATH only when kill_player is
 * set.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnCollision : MonoBehaviour {

	public GameObject explosionPrefab;
	public bool kill_player;
	public bool mobTarget = false;
	List<GameObject> spawned = new List<GameObject>();

	

	void Start () {

	}
	
	
	
	void OnCollisionEnter (Collision collision)
	{

		if(collision.transform.GetComponent<PC>() == null)

		{
		ContactPoint contact = collision.contacts[0];
		
		Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
		
		Vector3 pos = contact.point;
		
		GameObject explos = Instantiate(explosionPrefab, pos,rot);
			spawned.Add(explos);

			// Counting down, so a removal does not skip the entry after it.
			for(int p = spawned.Count-1;p >= 0;p--)
			{
				if(spawned[p] == null )
				{
					spawned.RemoveAt(p);
				}
			}
			if(spawned[0] == null)
			{spawned.RemoveAt(0);}

			
			// When an eleventh entry appears, the oldest one is destroyed, which keeps at most ten
			// instances alive.
			if(spawned.Count > 10)
			{
				if(spawned[0]!= null)
				{
				Destroy(spawned[0]);
					spawned.RemoveAt(0);
				}
			}
			

			if(mobTarget)
			{
				MobMovement._primaryTarget = transform;
				MobMovement._PR_TRG_TM = 2f;
			}
			
		}
		else
		{

			if(kill_player)
			{
				collision.transform.GetComponent<PC>().DEATH = true;
			}
		}
		
	}

	
}
