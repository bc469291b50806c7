using UnityEngine;

/// <summary>
/// Keeps a block's life bar, which lives under the UI root, over the block's place on the screen.
/// </summary>
public class Axis2DFrom3D : MonoBehaviour
{
	private Transform _lifebar;

	public Transform Lifebar
	{
		get { return _lifebar; }
		set { _lifebar = value; }
	}

	public void SetShow(bool show)
	{
		_lifebar.gameObject.SetActive(show);
	}

	void LateUpdate()
	{
		if (_lifebar == null || !_lifebar.gameObject.activeSelf)
			return;
		_lifebar.localPosition = transform.position.ToUIPos();
	}
}
