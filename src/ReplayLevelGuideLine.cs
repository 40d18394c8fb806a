/// <summary>
/// Once the configured level has been played exactly once, this scrolls the level list to it. It
/// then force-clicks the level's button under the replay message, with the box lowered by 200. The
/// click opens the level info and marks the guide shown.
/// </summary>
public class ReplayLevelGuideLine : GuideLine
{
	public int regionIndex, levelIndex;
	Level level;

	public override bool Show ()
	{
		base.Show ();
		level = LevelUnlockManager.instance.regionsData.regions [regionIndex].levels [levelIndex];

		if (!IsShown && level.currentSubLevelIndex == 1) {
			StartShowing ();
			return true;
		}

		return false;
	}

	void StartShowing ()
	{
		GuiManager.instance.levelSelectionView.AutoScrollToLevel (level.globalLevelIndex);
		GuiManager.instance.guideLineMsgView.ShowViewForceClick (LevelGuider.Instance.msgs.replayLevel, GuiManager.instance.levelSelectionView.levelButtons [level.globalLevelIndex].transform, OnLevelClick, 200, 200, -200);
	}

	void OnLevelClick ()
	{
		GuiManager.instance.gamePlayLevelInfoView.ShowView (level, true);
		IsShown = true;
	}
}
