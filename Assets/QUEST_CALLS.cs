using UnityEngine;

/// <summary>
/// Quest state of a level: the tunnel valves (tunnel_klapanai) and the train. When every valve is
/// set, Allow_tunnel_exit shows tunnel_exit; drop_train lets the train fall, destroy_train removes it.
/// </summary>
public class QUEST_CALLS : MonoBehaviour {
	public static bool[] tunnel_klapanai = new bool[2];
	public GameObject tunnel_exit;
	public GameObject train;
	static QUEST_CALLS quest;

	void Awake () {
		quest = this;
		tunnel_klapanai = new bool[2];
	}

	public static void Allow_tunnel_exit(){
		if (System.Array.TrueForAll(tunnel_klapanai, k => k) && quest != null && quest.tunnel_exit != null) {
			quest.tunnel_exit.SetActive(true);
		}
	}

	public static void drop_train(){
		if (quest != null && quest.train != null && quest.train.GetComponent<Rigidbody>() == null) {
			quest.train.AddComponent<Rigidbody>();
		}
	}

	public static void destroy_train(){
		if (quest != null && quest.train != null) {
			Destroy(quest.train);
		}
	}
}
