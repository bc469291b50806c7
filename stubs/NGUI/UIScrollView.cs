// Stand-in for NGUI's UIScrollView (NGUI itself cannot run here).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public UIProgressBar horizontalScrollBar;

	// NGUI moves the content to match its scroll bars here. Nothing is drawn in the stand-in, so
	// the content has no bounds to move within and stays where it is.
	public void UpdatePosition()
	{
	}
}
