/*
 * Tests the generic state machine with Rec, a state that appends one entry to a shared list on
 * each Enter, Exit and Excute call, so each test can assert the exact order of calls. A test
 * builds the machine around an owner string, sets states, then compares the list or the current
 * state with what it expects.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StateMachineTests
{
	class Rec : StateBase<string>
	{
		public string id;
		public List<string> log;
		public Rec(string i, List<string> l) { id = i; log = l; }
		public override void Enter(string t, StateParam p) { log.Add("enter " + id + (p == null ? "" : " " + p.param)); }
		public override void Exit(string t) { log.Add("exit " + id); }
		public override void Excute(string t, float dt) { log.Add("run " + id); }
	}

	[Fact]
	public void ChangeStateNeedsAFirstStateThenSwapsWithThePrevious()
	{
		var log = new List<string>();
		var sm = new StateMachine<string>("owner");
		var a = new Rec("a", log);
		var b = new Rec("b", log);
		// With no current state yet, ChangeState leaves the machine empty and calls nothing on b,
		// so the log starts at "enter a".
		sm.ChangeState(b);
		Assert.Null(sm.GetCurState());
		// SetCurrentState enters a with no parameter, giving "enter a" with nothing after it.
		sm.SetCurrentState(a);
		sm.ChangeState(b, new StateParam { param = 7 });
		Assert.Equal("owner", b.owner);
		// Going back exits b and enters a without the 7; a second call swaps again, so previous
		// and current trade places each time.
		sm.ChangePreviousState();
		Assert.Same(a, sm.GetCurState());
		sm.ChangePreviousState();
		Assert.Same(b, sm.GetCurState());
		// A null state is ignored: b stays current and nothing is logged.
		sm.ChangeState(null);
		Assert.Same(b, sm.GetCurState());
		Assert.Equal(new[] { "enter a", "exit a", "enter b 7", "exit b", "enter a", "exit a", "enter b" }, log);
	}

	[Fact]
	public void UpdateRunsTheGlobalStateBeforeTheCurrentOne()
	{
		var log = new List<string>();
		var sm = new StateMachine<string>("owner");
		// Updating before any state is set must not throw.
		sm.UpdateState(0.1f, 0.1f);
		sm.SetGlobalState(new Rec("g", log));
		sm.SetCurrentState(new Rec("c", log));
		log.Clear();
		sm.UpdateState(0.1f, 0.1f);
		Assert.Equal(new[] { "run g", "run c" }, log);
	}

	[Fact]
	public void GetTargetPastTheEndIsNull()
	{
		var sm = new StateMachine<string>("owner");
		var go = new GameObject("t");
		sm.SetTargets(new[] { go });
		Assert.Same(go, sm.GetTarget(0));
		// Index 1 is past the single target, and GetTarget gives null rather than throwing.
		Assert.Null(sm.GetTarget(1));
	}
}
