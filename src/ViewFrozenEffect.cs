/*
 * Pooled frozen effect that plays for a given time, or until its block dies, then stops and
 * returns to the pool half a second later.
 */
using UnityEngine;
using Core.MVC;
using Core.Asset;

public class ViewFrozenEffect : View {

	public ParticleSystem eff;
	private string _perfab;
	private float _startTime;
	private float _lastTime;
	private ViewBlock _parent;

	public void Init(float lasttime, string perfab, ViewBlock parent)
	{
		_perfab = perfab;
		eff.Play();
		enabled = true;
		_startTime = Time.time;
		_lastTime = lasttime;
		_parent = parent;
	}
	
	void Update()
	{
		if (enabled) {
			if (Time.time - _startTime > _lastTime || (_parent && !_parent.isAlive)) {
				// Disabling the component ends further Update calls, so the stop happens once.
				enabled = false;
				eff.Stop();
				Invoke("BeRemoved", 0.5f);
			}
		}
	}
	
	protected void BeRemoved()
	{
		ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset(_perfab, this.gameObject);
		BeReclaimed();
	}
}
