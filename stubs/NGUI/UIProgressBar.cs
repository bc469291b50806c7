// Stand-in for NGUI's UIProgressBar, the base of sliders and scroll bars (NGUI itself cannot run here).
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
