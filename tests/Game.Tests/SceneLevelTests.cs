using System.Collections.Generic;
using Xunit;

/// <summary>Which levels a view initialises on, as views list them (ViewBase.SetSceneLevel).</summary>
[Collection("statics")]
public class SceneLevelTests
{
	class LevelView : ViewBase
	{
		public readonly List<string> calls = new List<string>();
		public LevelView(List<int> levels) { SetSceneLevel(levels); }
		protected override void LevelInit() { calls.Add("init"); }
		protected override void LevelQuit() { calls.Add("quit"); }
	}

	List<string> Load(List<int> levels, params int[] loads)
	{
		ViewMgr.Init();
		LevelView v = new LevelView(levels);
		// The next call resets the registry; the view's finalizer would then unregister it from one
		// that no longer holds it.
		System.GC.SuppressFinalize(v);
		foreach (int level in loads) v.ProcessEvent(Evt.CMD_LEVEL_LOADED, level);
		return v.calls;
	}

	[Fact]
	public void NoticesShowInLoginHallRoomAndChallengeScenes()
	{
		List<int> notice = new List<int> { (int)SceneLevel.LOGIN, (int)SceneLevel.HALL, (int)SceneLevel.TABLE, (int)SceneLevel.MATCH };
		Assert.Equal(new[] { "init", "init", "init", "quit", "init", "quit" }, Load(notice, 0, 1, 2, 3, 4, 5));
	}
}
