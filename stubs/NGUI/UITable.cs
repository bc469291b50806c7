// Stand-in for NGUI's UITable (NGUI itself cannot run here).
using UnityEngine;

public class UITable : MonoBehaviour
{
	public int columns = 0;

	// Nothing is drawn, so the children have no measured size; each takes a cell of this size.
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	// Places the active children in order, filling rows of `columns` (0 = one row).
	public void Reposition()
	{
		int i = 0;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeSelf)
				continue;
			int col = columns > 0 ? i % columns : i;
			int row = columns > 0 ? i / columns : 0;
			t.localPosition = new Vector3(cellWidth * col, cellHeight * -row, t.localPosition.z);
			i++;
		}
	}
}
