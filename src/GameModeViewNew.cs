/*
 * Difficulty picker panel: stores the chosen mode, starts play and hides itself.
 */
using UnityEngine;

public class GameModeViewNew : MonoBehaviour 
{
	public CanvasGroup cg;

	public void OnDifficulty(int level)
	{
		// Stored one-based: level 0 saves 1.
		PlayerPrefs.SetInt("GameMode",level+1);

		GuiManager.instance.SetGameMode();
		GuiManager.instance.OnPlay();

		GameManager.instance.noOfPointsToWin=11;
		OnCloseNow();		
	}
	public void ShowView()
	{
		gameObject.SetActive(true);
	}
	public void OnCloseNow()
	{
		gameObject.SetActive(false);
	}
	public void OnClose()
	{
		// Unlike OnCloseNow, also clears the main view's overlay.
		GuiManager.instance.mainView.DisableOverLayImage();
		gameObject.SetActive(false);
	}
}
