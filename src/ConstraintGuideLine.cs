/// <summary>
/// Shows a constraint message once, when the first sub-level of level levelNo is current. levelNo
/// counts from 1, so levelNo 3 matches globalLevelIndex 2. The guide is marked shown when the
/// message is dismissed.
/// </summary>
public class ConstraintGuideLine : GuideLine
{
	public LevelConstraints constraints;
	public int levelNo;

	Level level;

	public override bool Show ()
	{
		base.Show ();

		level = LevelManager.Instance.currentLevelData;

		if (!IsShown && level.globalLevelIndex + 1 == levelNo && level.currentSubLevelIndex == 0) {
			StartShowing ();
			return true;
		}

		return false;
	}

	void StartShowing ()
	{
		GuiManager.instance.guideLineMsgView.ShowViewSimpleClick (GetMsg (), OnShown);
	}

	string GetMsg ()
	{
		if (constraints == LevelConstraints.TIME) {
			return LevelGuider.Instance.msgs.constraintTime;
		} else if (constraints == LevelConstraints.CANT_BREAK_RALLY) {
			return LevelGuider.Instance.msgs.constraintRally;
		}

		return string.Empty;
	}

	void OnShown ()
	{
		IsShown = true;
	}
}
