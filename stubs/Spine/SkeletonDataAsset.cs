// Stand-in for spine-unity's SkeletonDataAsset, a unit's skeleton art (Spine itself cannot run here).
public class SkeletonDataAsset : UnityEngine.Object
{
}
