// Stand-in for NGUI's UIToggledObjects, objects shown while the toggle beside it is on (NGUI itself cannot run here).
using System.Collections.Generic;
using UnityEngine;

public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();

	void Awake()
	{
		GetComponent<UIToggle>().onChange.Add(new EventDelegate(Toggle));
	}

	void Toggle()
	{
		bool on = GetComponent<UIToggle>().value;
		for (int i = 0; i < activate.Count; i++)
			activate[i].SetActive(on);
	}
}
