/*
 * Sets up a battle and forwards battle queries and actions to its view. Init creates a
 * "ViewBattlefield" GameObject, attaches a ViewBattlefield bound to the ModelBattlefield singleton
 * and starts the combat music. The later methods look that component up again on each call, so
 * Init has to run first, because every forwarding method reads _viewBattle. GameOver and Restart
 * stop this object's coroutines and set or clear the flag that IsGameOver reports.
 */
using UnityEngine;
using Core.MVC;

public class BattleBase : MonoBehaviour
{
    GameObject _viewBattle;
    protected bool _gameOver = false;
    public virtual void Init()
    {
        _viewBattle = new GameObject("ViewBattlefield");
        ViewBattlefield viewbattle = _viewBattle.AddComponent<ViewBattlefield>();
        viewbattle.Init(ModelBattlefield.Instance);

        //播放音乐
        ToolSingleton<ManagerSound>.Instance.SetBackgroundMusic("Sound/background/combat_music");

    }

	public virtual void Restart()
	{
		_gameOver = false;
		// Restart clears the flag, stops coroutines, then destroys the shared model and empties
		// the prefab factory; it leaves _viewBattle as it is.
		StopAllCoroutines();
		ModelBattlefield.Instance.DestorySelf();
		ToolSingleton<Core.Asset.AssetPrefabFactory>.Instance.Clean();
	}
	
    public virtual void GameOver()
    {
        ViewBattlefield viewBattle = _viewBattle.GetComponent<ViewBattlefield>();
        if( viewBattle == null ) {
            return;
        }
        viewBattle.GameOver();
		StopAllCoroutines();
		_gameOver = true;
    }

    public int GetMilitaryLifeCount(string unitId)
    {
        // Outside the GS_Game_Play state this reports zero units alive, and a missing view
        // component also gives zero.
        if (ToolSingleton<ManagerGameState>.Instance.GetState != GameState.GS_Game_Play)
        {
            return 0;
        }

        ViewBattlefield viewBattle = _viewBattle.GetComponent<ViewBattlefield>();
        if (viewBattle == null)
        {
            return 0;
        }
        return viewBattle.GetMilitaryLifeCount(unitId);
    }

    public void MilitaryFlee(Vector3 pos)
    {
        if (ToolSingleton<ManagerGameState>.Instance.GetState != GameState.GS_Game_Play)
        {
            return;
        }

        ViewBattlefield viewBattle = _viewBattle.GetComponent<ViewBattlefield>();
        if (viewBattle == null)
        {
            return;
        }
        viewBattle.Flee(pos);
    }

    public Vector3 GetCastlePos(string id)
    {
        ViewBattlefield viewBattle = _viewBattle.GetComponent<ViewBattlefield>();
        if (viewBattle == null)
        {
            return Vector3.zero;
        }
        return viewBattle.GetCastlePos(id);
    }

    public void EnableShake()
    {
        ObjectShake shake = gameObject.GetComponent<ObjectShake>();
        shake.Init(0.5f, 0.7f);
    }

    public void ShowNonemptyGridAround(float time=2)
    {
        ViewBattlefield viewBattlefield = _viewBattle.GetComponent<ViewBattlefield>();
        if (viewBattlefield == null)
        {
            return;
        }
        viewBattlefield.ShowNonemptyGridAround(time);
    }

    public bool IsGameOver
    {
        get { return _gameOver; }
    }
}
