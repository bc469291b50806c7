using UnityEngine;

/// <summary>
/// Shakes its object around where it stood, fading out over the given time.
/// </summary>
public class ObjectShake : MonoBehaviour
{
	private float _time;
	private float _range;
	private float _leftTime;
	private Vector3 _origin;

	public void Init(float time, float range)
	{
		// A shake started during another one keeps the first resting place.
		if (_leftTime <= 0)
			_origin = transform.localPosition;
		_time = time;
		_range = range;
		_leftTime = time;
	}

	void Update()
	{
		if (_leftTime <= 0)
			return;
		_leftTime -= Time.deltaTime;
		if (_leftTime <= 0)
		{
			transform.localPosition = _origin;
			return;
		}
		float range = _range * _leftTime / _time;
		transform.localPosition = _origin + new Vector3(Random.Range(-range, range), Random.Range(-range, range), 0);
	}
}
