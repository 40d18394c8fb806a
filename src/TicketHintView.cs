/*
 * A popup whose button either opens the next region or passes a level to the level selection's
 * FindNextTicketLevel, depending on the flag given to SetData. The popup hides itself after either
 * action.
 */
using UnityEngine;
using UnityEngine.UI;

public class TicketHintView : MonoBehaviour
{
    public Text popUpText;
    public Text buttonText;

    private bool isOpenable;
    private int scrollToLevel;
    private int newRegionIndex;

    public void SetData(string popUpText, string buttonText, bool isOpenable, int scrollToLevel, int newRegionIndex)
    {
        this.popUpText.text = popUpText;
        this.buttonText.text = buttonText;
        this.isOpenable = isOpenable;
        this.scrollToLevel = scrollToLevel;
    }

	/// <summary>
	/// If SetData was never called, the false default passes level 0 to FindNextTicketLevel.
	/// </summary>
	public void OnButtonClicked()
    {
        if(isOpenable)
        {
            GuiManager.instance.levelSelectionView.OpenNextRegion();
        } 
        else
        {
            GuiManager.instance.levelSelectionView.FindNextTicketLevel(scrollToLevel);
        }
        gameObject.SetActive(false);
    }
}
