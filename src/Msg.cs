using System;
using UnityEngine;

/// <summary>
/// Receives the phone SDK's payment result, which the SDK sends with UnitySendMessage to the "Msg"
/// object's PayResult, and hands it to onCallBack ("0" means paid).
/// </summary>
public class Msg : ToolSingleton<Msg>
{
	public Action<string> onCallBack;

	public void PayResult(string result)
	{
		if (onCallBack != null)
		{
			onCallBack(result);
		}
	}
}
