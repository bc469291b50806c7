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
		// Screen pixels to the UI root's virtual screen, whose origin is the screen centre.
		Vector3 screenPos = Camera.main.WorldToScreenPoint(_worldPos);
		UIManager ui = UIManager.GetInstance();
		transform.localPosition = new Vector3((screenPos.x / Screen.width - 0.5f) * ui.SceneWight, (screenPos.y / Screen.height - 0.5f) * ui.SceneHeight, 0);
	}
}
