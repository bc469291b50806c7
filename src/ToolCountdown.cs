using UnityEngine;

/// <summary>
/// A countdown bar shown under the UI root over a battlefield point: it empties over the given
/// seconds.
/// </summary>
public class ToolCountdown : MonoBehaviour
{
	public UISprite spTime;

	private Vector3 _worldPos;
	private float _startTime;
	private float _seconds;

	public void Init(Vector3 worldPos, float seconds)
	{
		_worldPos = worldPos;
		_startTime = Time.time;
		_seconds = seconds;
		spTime.fillAmount = 1;
	}

	void LateUpdate()
	{
		spTime.fillAmount = Mathf.Clamp01(1 - (Time.time - _startTime) / _seconds);
		transform.localPosition = _worldPos.ToUIPos();
	}
}
