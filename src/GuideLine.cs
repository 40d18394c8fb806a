/*
 * Base for tutorial steps; the shown flag persists in PlayerPrefs, keyed by the type's name.
 */
using UnityEngine;

public class GuideLine : MonoBehaviour
{
	public GuideLineType type;

	public bool IsShown {
		// An unset key reads as 0, so a new step counts as not shown.
		get { return PlayerPrefs.GetInt (type.ToString (), 0) == 1 ? true : false; }
		set { PlayerPrefs.SetInt (type.ToString (), value ? 1 : 0); }
	}

	public virtual bool Show ()
	{
		return false;
	}
}
