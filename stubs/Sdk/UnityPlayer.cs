// Stand-in for the Android player's com.unity3d.player.UnityPlayer, through which the SDK calls the game.
using UnityEngine;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		// Delivers message to the named method on the object of that name, as Unity does; none there, nothing happens.
		public static void UnitySendMessage(string gameObjectName, string methodName, string message)
		{
			GameObject go = GameObject.Find(gameObjectName);
			if (go != null)
			{
				go.SendMessage(methodName, message);
			}
		}
	}
}
