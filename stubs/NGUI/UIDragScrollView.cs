// Stand-in for NGUI's UIDragScrollView (NGUI itself cannot run here).
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
