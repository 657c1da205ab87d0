using UnityEngine;

/// <summary>
/// Display settings, as the menu saves them in PlayerPrefs: fps 1 shows the frame counter;
/// UIalpha 1 hides the HUD's flashlight and interference elements.
/// </summary>
public static class SETTINGS {
	public static int fps { get { return PlayerPrefs.GetInt ("fps"); } }
	public static int UIalpha { get { return PlayerPrefs.GetInt ("UIalpha"); } }
}
