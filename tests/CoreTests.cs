/*
 * Each part of the core framework is checked on its own: the notification bus, model-to-view
 * binding, controller registration, the frame timer and the prefab pool. Tests build throwaway
 * models, views and controllers, drive them with raises, sends and engine frames, and count what
 * arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Core.Asset;
using Core.MVC;
using UnityEngine;
using Xunit;

public class CoreTests
{
	class TestModel : Model
	{
		/// <summary>
		/// Refresh is protected, so Send exposes it to the tests.
		/// </summary>
		public void Send(Enum evt) { Refresh(evt); }
	}

	class TestView : View
	{
		public int calls;
		public override void Init(Model model)
		{
			base.Init(model);
			BindModel(UnitEvents.Die, delegate(object[] objs) { calls++; });
		}
		public void Reclaim() { BeReclaimed(); }
	}

	class TestController : Controller
	{
		public int calls;
		public override void RegistEventHandle() { AddEventHandler(EventTypes.AttackBoss, delegate(object[] objs) { calls++; }); }
	}

	[Fact]
	public void BusKeepsEnumTypesApartAndSkipsAHandlerRemovedDuringDispatch()
	{
		// A raise with no handler for that event must pass without error.
		NotifyManager.RaiseEvent(BlockEvents.GetAttack, 1);
		var log = new List<string>();
		Action<object[]> second = delegate(object[] objs) { log.Add("second"); };
		Action<object[]> first = delegate(object[] objs)
		{
			log.Add("first " + objs[0]);
			// Removing a later handler during dispatch keeps it from running in that same
			// dispatch.
			NotifyManager.RemoveEventHandler(EventTypes.AttackBoss, second);
		};
		NotifyManager.AddEventHandler(EventTypes.AttackBoss, first);
		NotifyManager.AddEventHandler(EventTypes.AttackBoss, second);
		// BlockEvents.BeDestory and EventTypes.AttackBoss are both 0.
		NotifyManager.RaiseEvent(BlockEvents.BeDestory, 6);
		NotifyManager.RaiseEvent(EventTypes.AttackBoss, 7);
		NotifyManager.RemoveEventHandler(EventTypes.AttackBoss, first);
		NotifyManager.RaiseEvent(EventTypes.AttackBoss, 8);
		Assert.Equal(new[] { "first 7" }, log);
	}

	[Fact]
	public void RefreshReachesOnlyViewsBoundToThatModel()
	{
		Engine.Reset();
		var a = new TestModel();
		var b = new TestModel();
		var v1 = new GameObject("v1").AddComponent<TestView>();
		var v2 = new GameObject("v2").AddComponent<TestView>();
		v1.Init(a);
		v2.Init(b);
		a.Send(UnitEvents.Die);
		Assert.Equal(1, v1.calls);
		Assert.Equal(0, v2.calls);
		// Re-initialising with another model moves the binding: a no longer reaches v1, and b
		// reaches both views.
		v1.Init(b);
		a.Send(UnitEvents.Die);
		b.Send(UnitEvents.Die);
		Assert.Equal(2, v1.calls);
		Assert.Equal(1, v2.calls);
		v1.Reclaim();
		// Destroy takes effect at the next frame; after it, neither the destroyed view nor the
		// reclaimed one hears anything.
		UnityEngine.Object.Destroy(v2.gameObject);
		Engine.Step();
		b.Send(UnitEvents.Die);
		Assert.Equal(2, v1.calls);
		Assert.Equal(1, v2.calls);
	}

	[Fact]
	public void ControllerReleaseTwiceThenInitRegistersAgain()
	{
		var c = new TestController();
		c.Init();
		NotifyManager.RaiseEvent(EventTypes.AttackBoss);
		c.Release();
		// A second Release does nothing, and events raised between Release and Init are missed.
		c.Release();
		NotifyManager.RaiseEvent(EventTypes.AttackBoss);
		c.Init();
		NotifyManager.RaiseEvent(EventTypes.AttackBoss);
		c.Release();
		Assert.Equal(2, c.calls);
	}

	static IEnumerator Tick(params object[] args)
	{
		// The caller's list is always the last argument, so a counted timer can put its count
		// ahead of it.
		List<string> log = (List<string>)args[args.Length - 1];
		log.Add("start");
		yield return null;
		log.Add("end");
	}

	[Fact]
	public void TimerRunsTheCallbackCoroutineAfterScaledDelayAndCountTimes()
	{
		Engine.Reset();
		var once = new List<string>();
		ManagerTimer.Instance.addTimeCallBack(0.5f, Tick, once);
		// The delay runs on scaled time: 45 frames at scale 0 bring it no closer, and it fires
		// between the 20th and 25th frame after the scale is restored.
		Time.timeScale = 0f;
		Engine.Run(45);
		Time.timeScale = 1f;
		Engine.Run(20);
		Assert.Empty(once);
		Engine.Run(5);
		Assert.Equal(new[] { "start", "end" }, once);

		var counted = new List<string>();
		// A count of 3 runs Tick three times, two entries each, giving 6.
		ManagerTimer.Instance.addCountTimeCallBack(0.1f, Tick, new object[] { 3, counted });
		Engine.Run(45);
		Assert.Equal(6, counted.Count);
	}

	[Fact]
	public void PoolHandsBackReclaimedObjectsUntilClean()
	{
		Engine.Reset();
		string root = Path.Combine(Path.GetTempPath(), "coretests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(root, "Test"));
		// Any text file under the root serves as a loadable asset.
		File.WriteAllText(Path.Combine(root, "Test", "Ball.txt"), "# an empty pooled object\n");
		Resources.Root = root;
		try
		{
			AssetPrefabFactory pool = AssetPrefabFactory.Instance;
			GameObject ball = pool.GetInvisibleAsset("Test/Ball");
			Assert.False(ball.activeSelf);
			pool.ReclaimAsset("Test/Ball", ball);
			GameObject again = pool.GetAsset("Test/Ball");
			// A reclaimed object is handed back by the next GetAsset and made active again.
			Assert.Same(ball, again);
			Assert.True(again.activeSelf);
			// A delayed reclaim is not yet in the pool, so this Clean leaves it; it lands within
			// the 30 frames that follow.
			pool.ReclaimAsset("Test/Ball", again, 0.5f);
			pool.Clean();
			Engine.Run(30);
			Assert.False(ball.activeSelf);
			// Clean destroys the pooled object; the destruction shows after a frame, when Unity's
			// null comparison turns true.
			pool.Clean();
			Engine.Step();
			Assert.True(ball == null);
			GameObject fresh = pool.GetAsset("Test/Ball");
			Assert.True(fresh != null);
			// A delayed reclaim of an object destroyed in the meantime must not fail when it comes
			// due.
			pool.ReclaimAsset("Test/Ball", fresh, 0.5f);
			UnityEngine.Object.Destroy(fresh);
			Engine.Run(30);
		}
		finally
		{
			Resources.Root = null;
			Directory.Delete(root, true);
		}
	}
}
