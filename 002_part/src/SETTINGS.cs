/// <summary>
/// Display settings: fps 1 shows the frame counter; UIalpha 1 hides the HUD's flashlight and
/// interference elements.
/// </summary>
public static class SETTINGS {
	public static int fps = 0;
	public static int UIalpha = 0;
}
