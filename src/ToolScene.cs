using UnityEngine;
using System.Collections;
using Core.MVC;
using Core.Managers;

public static class ToolScene
{
	// Loads the scene of that name; when it is in, ChangeSceneFinish goes out with (scene, param).
	public static void LoadNewSceneAnsy(SceneNames scene, string param)
	{
		CoroutineManager.StartCoroutine(LoadScene(scene, param));
	}

	private static IEnumerator LoadScene(SceneNames scene, string param)
	{
		yield return Application.LoadLevelAsync(scene.ToString());
		NotifyManager.RaiseEvent(EventTypes.ChangeSceneFinish, scene, param);
	}
}
