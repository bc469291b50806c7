// Stand-in for the drag messages of NGUI's UICamera (NGUI itself cannot run here). The object whose
// collider the main camera sees under the pointer when it is pressed gets OnDragStart when the
// pointer first moves, OnDrag(Vector2 screen delta) on each frame it moves, and OnDragEnd on release.
using UnityEngine;

internal static class UIDragEvents
{
	static GameObject _target;
	static bool _dragging;
	static Vector3 _last;

	// Called by the engine once a frame, after Update (Physics.StepFrame).
	internal static void StepFrame()
	{
		Vector3 pos = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			_target = Physics.UnderPointer();
			_dragging = false;
		}
		else if (Input.GetMouseButton(0) && _target && pos != _last)
		{
			if (!_dragging)
			{
				_dragging = true;
				_target.SendMessage("OnDragStart");
			}
			_target.SendMessage("OnDrag", (Vector2)(pos - _last));
		}
		if (Input.GetMouseButtonUp(0) && _target)
		{
			GameObject target = _target;
			_target = null;
			if (_dragging)
				target.SendMessage("OnDragEnd");
			_dragging = false;
		}
		_last = pos;
	}
}
