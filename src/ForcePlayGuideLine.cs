/// <summary>
/// First-run tutorial that fires while no level is cleared. It chains three steps: a welcome
/// message, then a force-click on the first region's first level button, then a force-click on Play
/// in the level info view. IsShown is saved only after Play.
/// </summary>
public class ForcePlayGuideLine : GuideLine
{
	Level level;

	public override bool Show ()
	{
		base.Show ();

		if (!IsShown && LevelUnlockManager.instance.noOfLevelCleared == 0) {
			GuiManager.instance.guideLineMsgView.ShowViewSimpleClick (LevelGuider.Instance.msgs.welcomeMsg, OnWelcomMsgClick);
			return true;
		}

		return false;
	}

	void OnWelcomMsgClick ()
	{
		// The level is kept in a field so the next step can open its info view.
		level = LevelUnlockManager.instance.regionsData.regions [0].levels [0];
		GuiManager.instance.guideLineMsgView.ShowViewForceClick (LevelGuider.Instance.msgs.playLevel1, GuiManager.instance.levelSelectionView.levelButtons [level.globalLevelIndex].transform, OnLevel1Click, 200, 200);
	}

	void OnLevel1Click ()
	{
		GuiManager.instance.gamePlayLevelInfoView.ShowView (level, true);
		GuiManager.instance.guideLineMsgView.ShowViewForceClickNoMsg (GuiManager.instance.gamePlayLevelInfoView.transformPlay, OnPlayFromLevelClick, 120, 320);
	}

	void OnPlayFromLevelClick ()
	{
		GuiManager.instance.gamePlayLevelInfoView.OnPlay ();
		IsShown = true;
	}
}
