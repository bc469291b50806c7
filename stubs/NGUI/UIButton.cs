// Stand-in for NGUI's UIButton (NGUI itself cannot run here).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// Set in the prefab to call a method by name on a click, e.g. onClick=[#Level1:OnLevelItemClick].
	public List<EventDelegate> onClick = new List<EventDelegate>();

	string mNormalSprite;

	// The button shows its normal sprite on the UISprite of its own object.
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null)
				sprite.spriteName = value;
		}
	}

	void OnClick()
	{
		EventDelegate.Execute(onClick);
	}
}
