// Replacement for Unity Standard Assets' image effects: plain components holding the fields the
// scripts set; they render nothing.
namespace UnityStandardAssets.ImageEffects
{
	public class ScreenSpaceAmbientOcclusion : UnityEngine.MonoBehaviour { }
	public class CameraMotionBlur : UnityEngine.MonoBehaviour { }
	public class BlurOptimized : UnityEngine.MonoBehaviour { public float blurSize = 3; public int blurIterations = 2; }
	public class VignetteAndChromaticAberration : UnityEngine.MonoBehaviour { public float intensity = 0.036f; }
}
