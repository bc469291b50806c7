// Stand-in for NGUI's UITweener, the base of the tweens (NGUI itself cannot run here).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
	}

	public Style style = Style.Once;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor = 0f;
	int mDirection = 1;

	static int sFrame = 0;
	static float sRealTime = 0f;
	static float sRealDelta = 0f;

	// The unscaled length of the current frame, from realtimeSinceStartup: NGUI tweens run on real
	// time, so they still play while a pause sets Time.timeScale to 0.
	static float RealDeltaTime()
	{
		int frame = Time.frameCount;
		if (frame != sFrame)
		{
			float now = Time.realtimeSinceStartup;
			if (frame > sFrame && now >= sRealTime)
				sRealDelta = (now - sRealTime) / (frame - sFrame);
			else
				sRealDelta = frame > 0 ? now / frame : 0f; // the clock was restarted
			sFrame = frame;
			sRealTime = now;
		}
		return sRealDelta;
	}

	void Update()
	{
		float delta = RealDeltaTime();
		mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f)
				mFactor -= (float)Math.Floor(mFactor);
		}
		else
		{
			mFactor = Mathf.Clamp01(mFactor);
		}
		OnUpdate(mFactor);

		if (style == Style.Once && ((mFactor == 1f && mDirection > 0) || (mFactor == 0f && mDirection < 0)))
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1 : -1;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	// Puts the tween back at the start of its current direction.
	public void ResetToBeginning()
	{
		mFactor = mDirection < 0 ? 1f : 0f;
		OnUpdate(mFactor);
	}

	// Applies the tween at factor 0 (from) .. 1 (to).
	protected abstract void OnUpdate(float factor);
}
