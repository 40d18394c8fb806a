/*
 * UI panel for rally-style levels, holding the two super meters, which can be hidden, and the text
 * fields for the last shot's breakdown and coin total.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelRallyModeUI : BaseLevelUI
{

	public Slider sliderSuperSpeed;
	public Slider sliderSuperSpin;

	[Header("ShotInfo")] 
	public Text textDetail;
	public Text textTotalCoins;

	public void SetActiveSuperSpeedSlider(bool isActive)
	{
		sliderSuperSpeed.gameObject.SetActive(isActive);
	}

	public void SetActiveSuperSpinSlider(bool isActive)
	{
		sliderSuperSpin.gameObject.SetActive(isActive);
	}
}
