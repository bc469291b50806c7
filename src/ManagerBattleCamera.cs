/*
 * Moves the battle camera from touch input and scripted requests. OnMouseDown, OnMouseDrag and
 * OnMouseUp run a single-touch state machine that starts in Click and turns into Drag or
 * LongPress, broadcasting each change through NotifyManager. Update plays the preview zoom and the
 * left and right slides, and otherwise handles two-finger pinch zoom. Every position written to
 * the transform passes through LimitPosArea, whose bounds depend on the camera's z.
 */
using UnityEngine;
using Core.MVC;

/// <summary>
/// 摄像机类,目前统一使用OnMouseXXX的事件方法来获取手指的事件;
/// 支持PC端鼠标事件;
/// 处理拖拽、点击、长按、缩放的操作
/// </summary>

public class ManagerBattleCamera : MonoBehaviour
{
	public float scrollFar;
	public float scrollNear;
    public float offsetX;
    public float offsetY;

	//拖拽距离
	public	float		dragMinDist = 5;						
	//长按监听的时间
	public	float		longPressTime = 1f;					
	//长按事件发送时间
	public	float		longPressDelta = 0.2f;				
	public	float		scrollSpeed = 800f;					
    //鼠标状态
	private	MouseState 	_mouseState;						
    //鼠标按下时间
	private	float		_oldTime = 0;							
    //鼠标长按时间
	private	float		_lastLongPreesSend = 0;
    //摄像机位置
	private Vector3 	_camPos = new Vector3();			
    //记录的上一次坐标
	private Vector3 	_oldPos = new Vector3();				    
    //记录的这一次坐标
	private Vector3 	_newPos = new Vector3();					
    //是否开启摄像头
	private	bool		_bCanMove = true;					
    //是否开启自动缩放(关卡预览)
	private bool		_bPreview = false;
    //是否左右移动出画面
	private bool _bMoveToLeft = false;
	private bool _bMoveToRight = false;
    //多点触碰的状态
	private bool		_isOneTouchBegin = false;			
	private bool		_isTwoTouchBegin = false;			
    //初次点下的点
	private Vector3 	_oldPos1 = new Vector3();					
	private Vector3 	_oldPos2 = new Vector3();						
    //实时点下的点
	private Vector3 	_newPos1 = new Vector3();					
	private Vector3 	_newPos2 = new Vector3();						
	
	
	/// <summary>
	/// 自动移动到摄像头最远
	/// </summary>
	private void MoveToFarthest()
	{
		_camPos = transform.position;
		_camPos.z = scrollFar;
		// x and y are clamped after z changes because the allowed area grows or shrinks with
		// depth.
		transform.position = LimitPosArea(_camPos);
	}
	
   
    /// <summary>
    /// 自动移动到摄像头最近
    /// </summary>
    private void MoveToNear()
    {
        _camPos = transform.position;
        _camPos.z = scrollNear;
        transform.position = LimitPosArea(_camPos);

		//缩放结束的时候，屏蔽外部操作
		_bCanMove = false;
    }

	/// <summary>
	/// 移动到最左侧
	/// </summary>
	void MoveToLeft()
	{
		_bMoveToLeft = true;
	}

	/// <summary>
	/// 移动到右侧
	/// </summary>
	void MoveToRight()
	{
		_bMoveToRight = true;
	}

	/// <summary>
	/// 开启关卡预览
	/// </summary>
	void MovePreview()
	{
		_bPreview = true;
	}
	
	/// <summary>
	/// 超过限制位置
	/// </summary>
	/// <param name="oldPos"></param>
	/// <returns></returns>
	private Vector3 LimitPosArea(Vector3 oldPos)
	{
		//back左右边界判定
		Vector3 newPos = oldPos;

        // x ends up in [|z|, 2*offsetX - |z|] and y within offsetY plus or minus (27.272728 -
        // 0.57735|z|), so both ranges narrow as |z| grows. For example, offsetX 30 and z -10 keep
        // x between 10 and 50.
        float left = -offsetX + Mathf.Abs(newPos.z);
        float right = -left;
        float top = -(27.272728f - 0.57735f * Mathf.Abs(newPos.z));
        float bottom = -top;

        newPos.x = Mathf.Clamp(newPos.x, left + offsetX, right + offsetX);
        newPos.y = Mathf.Clamp(newPos.y, top + offsetY, bottom + offsetY);
		
		return newPos;
	}
	
	void OnMouseDown()
	{
		if(Input.touchCount != 1) return;

		if(!_isOneTouchBegin)
			OneTouchBegin();
	
	}
	
	/// <summary>
	/// 拖拽状态判定
	/// </summary>
	void OnMouseDrag()
	{  
		//触控限定数量为1的条件下进行事件响应
		if(Input.touchCount != 1) return;
		
		// Drags over UI are ignored, except when ActiveLevel is 8.
		if(UIManager.GetInstance().IsMouseOverUI && ToolSingleton<LevelManager>.Instance.ActiveLevel != 8)
			return;
			
		if(!_isOneTouchBegin)
			return;

		//===============导下手指滑动出现拖拽监听==================================
		if(_mouseState == MouseState.Guide && Vector2.Distance(Input.mousePosition,_oldPos) > dragMinDist)
		{
			_mouseState = MouseState.None;
			
			//防止对点击事件的截取，发出指引有可能点击暂停界面上的恢复按钮
            NotifyManager.RaiseEvent(EventTypes.GuideMouse, Input.mousePosition);
		    NotifyManager.RaiseEvent(EventTypes.MouseStateChange, _mouseState);
		}
		
		//===============执行摄像机拖拽&&执行长按方法================================
		if(_mouseState == MouseState.Click)
		{
			//拖拽监听逻辑
			if(Vector2.Distance(Input.mousePosition,_oldPos) > dragMinDist)
			{
				_mouseState = MouseState.Drag;
				
				//计算方向信息
				bool bDir = (Input.mousePosition.x < _oldPos.x) ? true : false;
                NotifyManager.RaiseEvent(EventTypes.MouseStateChange, _mouseState, bDir);
			}
			
			//长按监听逻辑
			if(Time.time - _oldTime > longPressTime)
			{
				_mouseState = MouseState.LongPress;
				_lastLongPreesSend = Time.time;
                NotifyManager.RaiseEvent(EventTypes.ClickMouse, Input.mousePosition);
				NotifyManager.RaiseEvent(EventTypes.MouseStateChange, _mouseState);
			}
		}
		
		//拖拽摄像头
		if(_mouseState == MouseState.Drag)
		{
			// _oldPos holds a screen position with z 0, so this sets its depth to minus the
			// camera's z (20 for a camera at z -20). _newPos gets the same depth, so both project
			// at one distance, and moving by old minus new keeps the touched point under the
			// finger.
			_oldPos.z -= transform.position.z;
			_newPos = Input.mousePosition;
			_newPos.z = _oldPos.z;
			
			Vector3 moveTo = transform.position
								+ camera.ScreenToWorldPoint(_oldPos)
								- camera.ScreenToWorldPoint(_newPos);
			
			transform.position = LimitPosArea(moveTo);
			// Resetting the baseline each frame makes every step follow only that frame's finger
			// motion.
			_oldPos = Input.mousePosition;
		}
		
		//长按发送长按信息
		if(_mouseState == MouseState.LongPress)
		{
			// Once in LongPress, LongPress events repeat every longPressDelta seconds while the
			// touch is held.
			if(Time.time - _lastLongPreesSend > longPressDelta)
			{
				_lastLongPreesSend = Time.time;
                NotifyManager.RaiseEvent(EventTypes.LongPress, Input.mousePosition);
			}
		}
	}
	
	void OnMouseUp()
	{
		if(!_isOneTouchBegin)
			return;
			
		// A click is reported on release only if the touch never became a drag or a long press.
		if(_mouseState == MouseState.Click)
		{
            NotifyManager.RaiseEvent(EventTypes.ClickMouse, Input.mousePosition);
		}
		
		_isOneTouchBegin = false;
		
		_mouseState = MouseState.None;
        NotifyManager.RaiseEvent(EventTypes.MouseStateChange, _mouseState);
	}
	
	//用来判定长按和点击行为
	private void OneTouchBegin()
	{
		_mouseState = MouseState.Click;
	    NotifyManager.RaiseEvent(EventTypes.MouseStateChange, _mouseState);
		
		_oldTime = Time.time;
		
		_isOneTouchBegin = true;
		
		_oldPos = Input.GetTouch(0).position;

        _isTwoTouchBegin = false;
	}
	
	/// <summary>
	///多点触碰开始，缩放操作 
	/// </summary>
	private void TwoTouchBegin()
	{
		_isOneTouchBegin = false;
		_isTwoTouchBegin = true;

		_oldPos1 = Input.GetTouch(0).position;
		_oldPos2 = Input.GetTouch(1).position;
	}

    void Update()
    {
		//试玩预览,摄像头自动缩放
		if(_bPreview)
		{
			float speed = -10f;
			_camPos = transform.position;
			_camPos.z += speed * Time.deltaTime;
			_camPos.z = Mathf.Clamp(_camPos.z, scrollFar, scrollNear);
			
			_camPos = LimitPosArea(_camPos);
			if(transform.position != _camPos)
			{
				transform.position = _camPos;
			}
			else
			{
				_bPreview = false;
                NotifyManager.RaiseEvent(EventTypes.CameraMoveToFarthest);
			}
			return;
		}

		//左右自动移动
		if( _bMoveToLeft == true)
		{
			// Slides left at 10 units per second until the left bound holds the camera still, then
			// raises CameraMoveToLeft.
			float speed = -10f;
			_camPos = transform.position;
			_camPos.x += speed * Time.deltaTime;		
			_camPos = LimitPosArea(_camPos);
			if(transform.position != _camPos)
			{
				transform.position = _camPos;
			}
			else
			{
				_bMoveToLeft = false;
                NotifyManager.RaiseEvent(EventTypes.CameraMoveToLeft);
			}
			return;
		}
		if( _bMoveToRight == true)
		{
			float speed = 10f;
			_camPos = transform.position;
			_camPos.x += speed * Time.deltaTime;			
			_camPos = LimitPosArea(_camPos);
			if(transform.position != _camPos)
			{
				transform.position = _camPos;
			}
			else
			{
				_bMoveToRight = false;
                NotifyManager.RaiseEvent(EventTypes.CameraMoveToRight);
			}
			return;
		}

		if(!_bCanMove) return;

		if(UIManager.GetInstance().IsMouseOverUI)
			return;

		//摄像头缩放
		if(Input.touchCount == 2)
		{
			if(!_isTwoTouchBegin)
				TwoTouchBegin();

			_newPos1 = Input.GetTouch(0).position;
			_newPos2 = Input.GetTouch(1).position;
			
			// Spreading the fingers gives a positive value and raises z toward scrollNear. A 20
			// pixel spread in a 0.02 s frame adds 1.2 to z.
			float speed = Vector3.Distance(_newPos1,_newPos2) - Vector3.Distance(_oldPos1,_oldPos2);
			_camPos = transform.position;
            _camPos.z += speed * Time.deltaTime * 3;
			_camPos.z = Mathf.Clamp(_camPos.z,scrollFar,scrollNear);
			
			transform.position = LimitPosArea(_camPos);
			
			_oldPos1 = _newPos1;
			_oldPos2 = _newPos2;
			
			// Only the first finger lifting resets the pinch, so the next two-finger frame takes
			// fresh baselines in TwoTouchBegin.
			if(Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				_isTwoTouchBegin = false;
			}
		}
    }
}
