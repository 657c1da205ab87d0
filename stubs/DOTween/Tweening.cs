// Replacement for DOTween: the game names DG.Tweening in a using only and calls nothing of it; this
// empty class only makes the namespace exist.
namespace DG.Tweening
{
	internal static class DOTween { }
}
