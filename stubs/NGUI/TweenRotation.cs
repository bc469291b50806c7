// Stand-in for NGUI's TweenRotation (NGUI itself cannot run here).
using UnityEngine;

public class TweenRotation : UITweener
{
	// Euler angles; public fields, so from.Set(...) changes the tween itself.
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localEulerAngles = from * (1f - factor) + to * factor;
	}
}
