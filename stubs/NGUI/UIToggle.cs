// Stand-in for NGUI's UIToggle, a check box or, in a group, one of several tabs (NGUI itself cannot run here).
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static List<UIToggle> list = new List<UIToggle>();

	// Toggles sharing a group above 0 are tabs: turning one on turns the others off.
	public int group = 0;
	public bool startsActive = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive;

	public bool value
	{
		get { return mIsActive; }
		set
		{
			if (mIsActive == value)
				return;
			if (value && group > 0)
			{
				UIToggle[] all = list.ToArray();
				for (int i = 0; i < all.Length; i++)
				{
					if (all[i] != this && all[i] != null && all[i].group == group)
						all[i].value = false;
				}
			}
			mIsActive = value;
			EventDelegate.Execute(onChange);
		}
	}

	void Awake()
	{
		list.Add(this);
	}

	void OnDestroy()
	{
		list.Remove(this);
	}

	// The starting state is applied, and announced, once.
	void Start()
	{
		mIsActive = !startsActive;
		value = startsActive;
	}

	// A tab that is on stays on when clicked again.
	void OnClick()
	{
		if (group == 0 || !mIsActive)
			value = !mIsActive;
	}
}
