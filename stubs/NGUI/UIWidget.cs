// Stand-in for NGUI's UIWidget, the base of labels and sprites (NGUI itself cannot run here).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	// NGUI sizes the widget to its image here. Nothing is drawn in the stand-in, so there is
	// no image size to take and the widget keeps its transform.
	public virtual void MakePixelPerfect()
	{
	}
}
