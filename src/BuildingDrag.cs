/*
 * Turns NGUI drag callbacks and Ctrl+left-click on this object into editor events carrying world
 * positions. OnDragStart records the world point under the pointer and resets the summed delta,
 * OnDrag reports the offset since that start, and OnDragEnd closes the drag.
 */
using UnityEngine;
using Core.MVC;

public class BuildingDrag : MonoBehaviour {

	Vector3 _startPos;
	
	Vector2 _detaPos;

	bool _isTouchDevice;

	// Use this for initialization
	void Start () 
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			_isTouchDevice = true;
		} 
		else 
		{
			_isTouchDevice = false;
		}
		
	}

	void OnDrag(Vector2 deta)
	{
		_detaPos +=	deta;
		Vector3 offset = _detaPos;
		offset.z = -Camera.main.transform.position.z;
		// Both points are projected at depth minus the camera z, so their difference turns the
		// summed screen delta into a world offset; a 10-pixel drag yields the world distance 10
		// pixels cover there.
		offset = Camera.main.ScreenToWorldPoint(offset) - Camera.main.ScreenToWorldPoint(new Vector3(0,0,-Camera.main.transform.position.z));
		//触发多个条件，更新周边对象
		NotifyManager.RaiseEvent(EditorEvents.EditDragBuiding, offset, deta);
	}

	void OnDragStart()
	{
		Vector3 pos;
		if (_isTouchDevice) 
		{
			pos = Input.GetTouch(0).position;

		} 
		else 
		{
			pos = Input.mousePosition;
		}

		pos.z = -Camera.main.transform.position.z;
		_detaPos.x=0;
		_detaPos.y=0;
		_startPos = Camera.main.ScreenToWorldPoint(pos); 
		// 触发多个条件，更新周边对象
		NotifyManager.RaiseEvent(EditorEvents.EditSelectBuiding, _startPos);
	}

	void OnDragEnd()
	{
		//触发多个条件，更新周边对象
		NotifyManager.RaiseEvent(EditorEvents.EditDragEnd);
	}

	void Update()
	{
		if(Input.GetKey(KeyCode.LeftControl) && Input.GetMouseButtonDown(0)){
			Vector3 pos = Input.mousePosition;
			pos.z = -Camera.main.transform.position.z;
			pos = Camera.main.ScreenToWorldPoint(pos); 
			//触发多个条件，更新周边对象
			NotifyManager.RaiseEvent(EditorEvents.EditDeleteBuiding, pos);
		}
	}  
	
} 
