// Stand-in for spine-unity's SkeletonAnimation (Spine itself cannot run here). Nothing is drawn;
// it keeps the asset and the animation the game asked for.
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public string AnimationName;
	public bool loop;
	public float timeScale = 1f;

	// Spine rebuilds the skeleton from skeletonDataAsset here and restarts AnimationName. The
	// stand-in draws no skeleton, so the fields already hold all there is.
	public void Reset()
	{
	}
}
