using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Floor slots for a battery: its children. sort_positions orders them by distance to the battery,
/// nearest first, so positions[0] is where the battery settles.
/// </summary>
public class Arrange_floors : MonoBehaviour {
	public static List<Transform> positions = new List<Transform>();

	void Awake () {
		positions = new List<Transform>();
		foreach (Transform child in transform) {
			positions.Add(child);
		}
	}

	public static void sort_positions(Transform obj){
		positions.Sort((a, b) => Vector3.Distance(a.position, obj.position).CompareTo(Vector3.Distance(b.position, obj.position)));
	}
}
