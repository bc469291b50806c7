/*
 * Checks UIManager's show, hide and return rules on five one-line prefab files written to a fresh
 * temp folder that Resources.Root points at. Each file names TestPage plus key=value settings, and
 * the page copies them into its windowData when it wakes. Once hidden, GetGameWindow returns null
 * for a window, but the same object is reused when it is shown again. Dispose resets the engine,
 * clears the root and deletes the folder so tests don't see each other's windows.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// UIManager's show/hide/return rules, on tiny window prefabs of its own written to a temp resources folder.
public class UIManagerTests : IDisposable
{
	// A window whose settings come from its prefab line; it records what it is given.
	public class TestPage : UIBaseWindow
	{
		public UIWindowType type;
		public UIWindowShowMode mode;
		public UIWindowColliderMode collider;
		public bool returnLogic;
		public int returns;
		public object lastData;

		public override void InitWindowOnAwake()
		{
			base.InitWindowOnAwake();
			// Runs here so windowData already carries the type, mode and collider from the prefab
			// line.
			InitWindowData();
			if (returnLogic)
			{
				// The handler counts its calls and returns true; the return test shows
				// ReturnWindow then reports success without showing the earlier window again.
				RegisterReturnLogic(delegate { returns++; return true; });
			}
		}

		public override void InitWindowData()
		{
			base.InitWindowData();
			windowData.windowType = type;
			windowData.showMode = mode;
			windowData.colliderMode = collider;
		}

		public override void ShowWindow(object data = null)
		{
			base.ShowWindow(data);
			// Receives the inner data, not the ShowWindowData wrapper: showing Pause with data 7
			// records 7.
			lastData = data;
		}
	}

	string _root;
	UIManager _ui;

	public UIManagerTests()
	{
		Engine.Reset();
		// A Guid in "N" format gives each test instance its own folder.
		_root = Path.Combine(Path.GetTempPath(), "uimanager-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(_root, "UserInterface/Prefab"));
		Prefab("Preview", "type=Normal mode=HideOther");
		Prefab("PreviewEnd", "type=Normal mode=HideOther");
		Prefab("Study", "type=Normal mode=HideOther returnLogic=true");
		Prefab("TopBar", "type=Fixed");
		Prefab("Pause", "type=PopUp collider=WithBg");
		Resources.Root = _root;
		_ui = UIManager.GetInstance();
	}

	public void Dispose()
	{
		Engine.Reset();
		Resources.Root = null;
		Directory.Delete(_root, true);
	}

	void Prefab(string name, string settings)
	{
		// The type is written with a plus sign, the runtime name of a nested class.
		File.WriteAllText(Path.Combine(_root, "UserInterface/Prefab/" + name + ".txt"), ". : UIManagerTests+TestPage " + settings + "\n");
	}

	TestPage Page(WindowID id)
	{
		return (TestPage)_ui.GetGameWindow(id);
	}

	[Fact]
	public void HideOtherHidesOnlyNormalWindowsAndReturnShowsThemAgain()
	{
		_ui.ShowWindow(WindowID.WindowID_TopBar);
		_ui.ShowWindow(WindowID.WindowID_Preview);
		TestPage first = Page(WindowID.WindowID_Preview);
		_ui.ShowWindow(WindowID.WindowID_PreviewEnd);
		TestPage second = Page(WindowID.WindowID_PreviewEnd);

		Assert.Null(_ui.GetGameWindow(WindowID.WindowID_Preview));
		Assert.False(first.gameObject.activeSelf);
		Assert.NotNull(_ui.GetGameWindow(WindowID.WindowID_TopBar));

		Assert.True(_ui.ReturnWindow());
		Assert.Same(first, Page(WindowID.WindowID_Preview));
		Assert.True(first.gameObject.activeSelf);
		Assert.Null(_ui.GetGameWindow(WindowID.WindowID_PreviewEnd));
		Assert.False(second.gameObject.activeSelf);
		Assert.NotNull(_ui.GetGameWindow(WindowID.WindowID_TopBar));
		// Nothing is left to return to.
		Assert.False(_ui.ReturnWindow());
	}

	[Fact]
	public void ReturnLogicRunsInsteadOfTheBackSequence()
	{
		_ui.ShowWindow(WindowID.WindowID_Preview);
		_ui.ShowWindow(WindowID.WindowID_Study);
		TestPage study = Page(WindowID.WindowID_Study);

		Assert.True(_ui.ReturnWindow());
		Assert.Equal(1, study.returns);
		Assert.Same(study, Page(WindowID.WindowID_Study));
		Assert.Null(_ui.GetGameWindow(WindowID.WindowID_Preview));
	}

	[Fact]
	public void AModalPopUpCoversTheScreenBlocksReturnAndGetsTheShowData()
	{
		_ui.ShowWindow(WindowID.WindowID_Preview);
		_ui.ShowWindow(WindowID.WindowID_PreviewEnd);
		// With only Normal windows shown, this press is not over UI; after Pause, a PopUp with a
		// WithBg collider, the same press counts as over UI.
		Input.Press(new Vector2(100f, 600f));
		Assert.False(_ui.IsMouseOverUI);
		ShowWindowData data = new ShowWindowData();
		data.data = 7;
		_ui.ShowWindow(WindowID.WindowID_Pause, data);

		Assert.Equal(7, Page(WindowID.WindowID_Pause).lastData);
		// PopUp windows are parented under the PopUp root.
		Assert.Same(_ui.GetTargetRoot(UIWindowType.PopUp), Page(WindowID.WindowID_Pause).transform.parent);
		Assert.True(_ui.IsMouseOverUI);
		// Return is refused while the popup is up, and PreviewEnd stays shown.
		Assert.False(_ui.ReturnWindow());
		Assert.NotNull(_ui.GetGameWindow(WindowID.WindowID_PreviewEnd));
	}

	[Fact]
	public void HiddenWindowsAreNotReturnedAndMissingWindowsOnlyLog()
	{
		_ui.ShowWindow(WindowID.WindowID_Pause);
		TestPage pause = Page(WindowID.WindowID_Pause);
		_ui.HideWindow(WindowID.WindowID_Pause);
		Assert.Null(_ui.GetGameWindow(WindowID.WindowID_Pause));
		Assert.False(pause.gameObject.activeSelf);

		// Never created, no prefab, no window class.
		_ui.HideWindow(WindowID.WindowID_Guidance10);
		// Neither call throws, and neither leaves a window behind.
		_ui.ShowWindow(WindowID.WindowID_Strategy);
		_ui.ShowWindow(WindowID.WindowID_Lottery);
		Assert.Null(_ui.GetGameWindow(WindowID.WindowID_Strategy));
		Assert.Null(_ui.GetGameWindow(WindowID.WindowID_Lottery));
	}

	[Fact]
	public void SceneChangeBeginHidesEveryWindow()
	{
		_ui.ShowWindow(WindowID.WindowID_TopBar);
		_ui.ShowWindow(WindowID.WindowID_Preview);
		_ui.ShowWindow(WindowID.WindowID_Pause);
		// Hides Fixed and PopUp windows as well as Normal ones and leaves nothing to return to.
		_ui.SceneChangeBegin();

		Assert.Null(_ui.GetGameWindow(WindowID.WindowID_TopBar));
		Assert.Null(_ui.GetGameWindow(WindowID.WindowID_Preview));
		Assert.Null(_ui.GetGameWindow(WindowID.WindowID_Pause));
		Assert.False(_ui.ReturnWindow());
	}
}
