/*
 * A ticket box on level selection. `SetData` stores the counts and navigation targets. A click
 * fills the shared ticket hint view with "Tickets have/need" and either an Open action or a Find
 * action carrying the level and region to scroll to, then shows that view. `FindDirection`
 * stretches a line from this box toward a target and labels the box.
 */
using UnityEngine;
using UnityEngine.UI;

public class TicketBoxButton : MonoBehaviour 
{
    public RectTransform line;
	public RectTransform rect;
	public float lineWidth;

    public Text thisText;

	int ticketsRequired;
	int ticketsWithUser;
    int scrollToLevel;
    bool isOpenable;
    int newRegionIndex;
    //--------------------------------

    public void SetData(int ticketsRequired,int ticketsWithUser ,int scrollToLevel, bool isOpenable, int newRegionIndex)
    {
        this.ticketsRequired = ticketsRequired;
        this.ticketsWithUser = ticketsWithUser;
        this.scrollToLevel   = scrollToLevel;
        this.isOpenable      = isOpenable;
        this.newRegionIndex  = newRegionIndex;
    }

    public void OnTicketBoxClicked()
    {
        if (isOpenable)
        {
           // An openable box needs no navigation, so the level and region are passed as zero.
           GuiManager.instance.ticketHintView.SetData("Tickets " + ticketsWithUser + "/" + ticketsRequired, "Open", true, 0, 0);
        }
        else
        {
            GuiManager.instance.ticketHintView.SetData("Tickets " + ticketsWithUser + "/" + ticketsRequired, "Find", false, scrollToLevel, newRegionIndex);
        }
        GuiManager.instance.ticketHintView.gameObject.SetActive(true);
    }

	public void FindDirection(RectTransform targetRect)
	{
		// The line's length is the distance between the anchored positions; for example, (0,0) to
		// (30,40) gives 50, while its width stays fixed.
		line.sizeDelta = new Vector2(lineWidth,Vector3.Distance(rect.anchoredPosition,targetRect.anchoredPosition));
			Vector3 lookRot = (targetRect.anchoredPosition-rect.anchoredPosition);
		// With Z as forward, the line's up axis is turned to point at the target within the UI
		// plane, and a fixed 45° about Z is added next.
		line.rotation = Quaternion.LookRotation(Vector3.forward, lookRot);
		line.eulerAngles +=	Vector3.forward * 45f;
		// `SetParent` keeps world pose by default, so the rotation and size just set survive the
		// reparenting.
		line.SetParent(GuiManager.instance.levelSelectionView.lineParent);
         
        thisText.text = "" + ticketsWithUser + " / " + ticketsRequired;
	}

}
