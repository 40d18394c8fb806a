/*
 * Shows one boost slot as locked, out of stock, ready with its count, or applied, and turns clicks
 * into the next step. SetView reads unlock status and count from BoostManager and picks a state.
 * SetState stores that state, updates the label and swaps the locked and unlocked objects. OnClick
 * acts only on the state last stored, so it follows whatever SetView or an earlier click chose.
 * Applying and removing a boost add or take the type from BoostManager's appliedBoosts, flipping
 * between CAN_APPLIED and APPLIED.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostItemView : MonoBehaviour
{
    public BoostType type;
    public Text textState;
    public GameObject goLocked;
    public GameObject goUnlocked;

    /// <summary>
    /// Last state given to SetState; OnClick branches on it.
    /// </summary>
    BoostItemState state;

    public void SetView()
    {
        if (BoostManager.Instance.IsBoostUnlocked(type))
        {
            // An unlocked boost with a count of zero becomes CANT_APPLIED, whose click opens the
            // boost shop instead.
            if (BoostManager.Instance.GetBoostCount(type) > 0)
            {
                SetState(BoostItemState.CAN_APPLIED);
            }
            else
            {
                SetState(BoostItemState.CANT_APPLIED);
            }
        }
        else
        {
            SetState(BoostItemState.LOCKED);
        }
    }

    void SetState(BoostItemState state)
    {
        this.state = state;
        switch (state)
        {
            case BoostItemState.LOCKED:
                break;
            case BoostItemState.CANT_APPLIED:
                textState.text = "+";
                break;
            case BoostItemState.CAN_APPLIED:
                // Shows the live count, e.g. a count of 3 reads "3".
                textState.text = BoostManager.Instance.GetBoostCount(type).ToString();
                break;
            case BoostItemState.APPLIED:
                textState.text = "✓";
                break;
            default:
                break;
        }

        if (state == BoostItemState.LOCKED)
        {
            goLocked.SetActive(true);
            goUnlocked.SetActive(false);
        }
        else
        {
            goLocked.SetActive(false);
            goUnlocked.SetActive(true);
        }
    }

    public void OnClick()
    {
        switch (state)
        {
            case BoostItemState.LOCKED:
                GuiManager.instance.unlockHintView.ShowView(BoostManager.Instance.GetBoostUnlockLevel(type));
                break;
            case BoostItemState.CANT_APPLIED:
                GuiManager.instance.levelShopView.ShowView(LevelShopViewType.BOOST);
                break;
            case BoostItemState.CAN_APPLIED:
                // Only the appliedBoosts list changes here; the count is not touched, and a second
                // click removes the type again.
                BoostManager.Instance.appliedBoosts.Add(type);
                SetState(BoostItemState.APPLIED);
                break;
            case BoostItemState.APPLIED:
                BoostManager.Instance.appliedBoosts.Remove(type);
                SetState(BoostItemState.CAN_APPLIED);
                break;
            default:
                break;
        }
    }
}
