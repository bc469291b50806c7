/*
 * Forwards scene-change events to the scene loader and the UI manager. Both handlers read a scene
 * name at index 0 and a string at index 1.
 */
using UnityEngine;
using Core.MVC;
using System;

/// <summary>
/// 场景改变控制器
/// </summary>
public class CtrScreenChange : Controller
{
    /// <summary>
    /// 场景开始切换处理
    /// </summary>
    /// <param name="objs">Objects.</param>
	void SceneChangeBeginHandle(object[] objs)
	{
		// Parsing the ToString result accepts either a SceneNames value or its name, and an
		// unknown name throws. A non-string at index 1 becomes null.
		SceneNames to = (SceneNames)((Enum.Parse(typeof(SceneNames),objs[0].ToString())));
		ToolScene.LoadNewSceneAnsy(to,objs[1] as string);
		UIManager.GetInstance().SceneChangeBegin();
	}

    /// <summary>
    /// 场景切换完成处理
    /// </summary>
    /// <param name="objs">Objects.</param>
	void ChangeSceneFinishHandle(object[] objs)
	{
		SceneNames to = (SceneNames)((Enum.Parse(typeof(SceneNames),objs[0].ToString())));
		UIManager.GetInstance().SceneChangeFinish(to, objs[1] as string);
	}

	
	public override void RegistEventHandle() {
		
		this.AddEventHandler(EventTypes.ChangeSceneBegin, SceneChangeBeginHandle);
		this.AddEventHandler(EventTypes.ChangeSceneFinish, ChangeSceneFinishHandle);
	}
}
