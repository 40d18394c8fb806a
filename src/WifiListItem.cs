/*
 * Fills one list row from an SSID template, looking up the fee and ball sprite by the template's
 * bet id. On connect, the row shows a loader and raises a join.
 */
using UnityEngine.UI;
using UnityEngine;

public class WifiListItem: MonoBehaviour
{
	public Text            ssidLabel;
	public Text			   textFee;
	public Image		   imageGoldenBall;
	public SSIDTemplate ssidTemplate;
	public	void SetInfo(SSIDTemplate ssidTemplate)
	{
		this.ssidTemplate = ssidTemplate;
		ssidLabel.text    = ssidTemplate.name;
		textFee.text	  = GuiManager.instance.betView.betItems[ssidTemplate.betId].price.ToString("N0");
		imageGoldenBall.sprite = GuiManager.instance.betView.betItems[ssidTemplate.betId].imageGoldanBall.sprite;
	}
	/// <summary>
	/// Needs SetInfo first, and the join uses the template's ssid rather than its display name.
	/// </summary>
	public void OnConnect()
	{
		GuiManager.instance.loaderPopup.ShowLoader(true,"connecting to " + ssidTemplate.name);
		WifiListView.RaiseOnJoinWIFI(ssidTemplate.ssid);
	}
}
