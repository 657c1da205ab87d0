// Replacement for PreviewLabs.PlayerPrefs: the game names it in a using alias only and calls none of
// its members, so it is an empty class.
namespace PreviewLabs
{
	public static class PlayerPrefs { }
}
