/*
 * Freezes a unit for param.param time by stopping its animation and showing a frozen effect at its
 * position, then returns it to the move state; Exit restores the animation speed.
 */
using UnityEngine;
using Core.Asset;

public class StopMoveState : StateBase<ViewUnit>
{
    private float _lastTime;

    public StopMoveState()
        : base()
    {
    }

    public override void Enter(ViewUnit t, StateParam param)
    {
        // param.param must hold a boxed float for this unboxing to succeed.
        _lastTime = (float)param.param;
        t.myAnimation.timeScale = 0;

        string path = "Bullet/Prefab/";
        path += "effect_duyepao";
        GameObject go = ToolSingleton<AssetPrefabFactory>.Instance.GetInvisibleAsset(path);
        ViewFrozenEffect effect = go.GetComponent<ViewFrozenEffect>();
        // The effect gets the same duration as the freeze, so both end together.
        effect.Init(_lastTime, path, null);
        effect.transform.position = t.gameObject.transform.position;
        go.SetActive(true);
    }

    public override void Exit(ViewUnit t)
    {
        t.myAnimation.timeScale = 1;
    }

    public override void Excute(ViewUnit t, float deltaTime)
    {
        _lastTime -= deltaTime;
        if (_lastTime < 0)
        {
            t.StateMgr.ChangeState(t.GetState(StateEnum.State_Move));
            return;
        }
    }
}
