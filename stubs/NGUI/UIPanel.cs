// Stand-in for NGUI's UIPanel (NGUI itself cannot run here).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 baseClipRegion;

	// How far the content has been scrolled; nothing drags it here, so it stays at zero.
	public Vector2 clipOffset;
}
