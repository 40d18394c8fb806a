/*
 * Singleton for the level screen; enabling it and RefreshScreen both route to LoadLevelButtons.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelScreen : MonoBehaviour
{
	public Transform levelsButtonContent;

	public static LevelScreen instance;

	void Awake ()
	{
		instance = this;
	}

	void OnEnable ()
	{
		LoadLevelButtons ();
	}

	public void LoadLevelButtons ()
	{
	}

	public void RefreshScreen ()
	{
		LoadLevelButtons ();
	}
}
