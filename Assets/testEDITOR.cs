/*
 * In edit mode and play mode alike, adds a MeshCollider to each direct child that lacks one when
 * Start runs.
 */
using UnityEngine;

[ExecuteInEditMode]
public class testEDITOR : MonoBehaviour {

	void Start () {
        foreach (Transform child in transform)
        {
            if (child.GetComponent<MeshCollider>() == null)
            {
                child.gameObject.AddComponent<MeshCollider>();
            }
        }

	    }
	
	void Update () {
	
	}
}
