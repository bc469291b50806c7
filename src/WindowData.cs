/*
 * Holds plain option records for the window system: a window's type, show mode and collider mode,
 * a back-navigation target with the windows to reshow, and extra arguments for showing one.
 */
using UnityEngine;
using System.Collections.Generic;
//窗口属性 
public class WindowData{
	// 起始窗口标记
	public bool isStartWindow = false;
	//窗口类型
	public UIWindowType windowType = UIWindowType.PopUp;
	//显示模式属性
	public UIWindowShowMode showMode = UIWindowShowMode.DoNothing;
	//窗口碰撞属性（是否透明,关闭其他碰撞）
	public UIWindowColliderMode colliderMode = UIWindowColliderMode.WithBg;
}
//窗口队列数据
public class BackWindowSequenceData{
	//第一个回退到的窗口
	public UIBaseWindow hideTargetWindow;
	//需要回退的窗口队列
	public List<WindowID> backShowTargets;

}

//窗口显示附加数据
public class ShowWindowData{
	public bool forceResetWindow = false;	//强制重启窗口
	public bool forceClearBackSeqData = false;	//强制清楚返回队列的数据
	public object data = null;			//数据
}
