using UnityEngine;

/// <summary>
/// Records the player's achievements in PlayerPrefs ("ACH_" + name = 1), while initAchievements is
/// set. _ACHIEVEMENT records this object's own achievementName.
/// </summary>
public class ACHIEVEMENT : MonoBehaviour {
	public static bool initAchievements = true;
	public string achievementName;

	public static void SPECIALACHIEVEMENT(string name){
		if (!initAchievements) return;
		PlayerPrefs.SetInt("ACH_" + name, 1);
		PlayerPrefs.Save();
	}

	public void _ACHIEVEMENT(){
		SPECIALACHIEVEMENT(achievementName);
	}
}
