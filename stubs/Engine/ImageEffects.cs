// Stand-in for the standard assets' screen-space ambient occlusion: a render effect, here a plain behaviour.
namespace UnityStandardAssets.ImageEffects
{
	public class ScreenSpaceAmbientOcclusion : UnityEngine.MonoBehaviour { }
}
