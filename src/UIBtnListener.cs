using UnityEngine;

/// <summary>
/// Click listener that hands its own object and a fixed parameter to the handler.
/// </summary>
public class UIBtnListener : MonoBehaviour
{
	public delegate void BtnClickDelegate(GameObject go, int param);

	private BtnClickDelegate _onClick;
	private int _param;

	public static UIBtnListener Get(GameObject go)
	{
		UIBtnListener listener = go.GetComponent<UIBtnListener>();
		if (listener == null)
		{
			listener = go.AddComponent<UIBtnListener>();
		}
		return listener;
	}

	public void SetClickListener(BtnClickDelegate onClick, int param)
	{
		_onClick = onClick;
		_param = param;
	}

	// NGUI's click message.
	void OnClick()
	{
		if (_onClick != null)
		{
			_onClick(gameObject, _param);
		}
	}
}
