/*
 * Shows a level's current and target counts; adding string.Empty turns each int into its decimal
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentScoreTargetScoreUI : BaseLevelUI
{
	public Text textCurrent;
	public Text textTarget;

	public void SetCurrent(int current)
	{
		textCurrent.text = current+string.Empty;
	}

	public void SetTarget(int target)
	{
		textTarget.text = target+string.Empty;
	}
}
