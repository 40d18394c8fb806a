/*
 * Singleton dispatcher. Show tries the requested guide types in order and calls Show on each guide
 * line that matches. It stops at the first one that starts, and doNotShow blocks all of them.
 */
using UnityEngine;

public class LevelGuider : MonoBehaviour
{
	public static LevelGuider Instance;

	public GuideLineMsg msgs;
	public GuideLine[] guideLines;

	public bool doNotShow;

	void Awake ()
	{
		Instance = this;
	}

	public void Show (params GuideLineType[] types)
	{
		if (doNotShow) {
			return;
		}

		for (int i = 0; i < types.Length; i++) {
			for (int j = 0; j < guideLines.Length; j++) {
				if (types [i] == guideLines [j].type) {
					if (guideLines [j].Show ()) {
						return;
					}
				}
			}
		}
	}
}
