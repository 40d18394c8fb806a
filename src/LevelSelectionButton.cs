/*
 * Runs one node of a level-select map in Unity UI. The node shows the level number and stars,
 * draws a line to the previous node, and on click either opens the level info view or spins its
 * icon. SetButtonDetail places the node and its line. SetLevelConfig stores the level and decides
 * canPlay before refreshing stars and colours, so it has to run before any click. AnimateBat and
 * RotateBat share the saved rest pose and the handle of the running coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionButton : MonoBehaviour
{
    public Text no;
    public RectTransform rect;
    public RectTransform line;
    public Image backgroundImage;
    public Image wing1;
    public Image wing2;
    public Image ticket;
    public Level level;
    public int subLevelIndex;
    public float lineWidth;
    public GameObject[] stars;
    public Color disableColor;
    public AnimationCurve curve;

    private int id;
    private bool canPlay;
    private Coroutine buttonAnimation;
    private Vector3 restRotation, restPos1, restPos2;

    public void SetButtonDetail(int id, RectTransform lastRect)
    {
        this.id = id;
        // id is zero-based, so the label is one higher: id 0 shows "1".
        no.text = string.Empty + (id + 1);
        // The first node has no previous node, so its line is hidden and lastRect is never read.
        if (id == 0)
        {
            line.gameObject.SetActive(false);
        }
        else
        {
            // The line is as long as the distance between the two anchored positions, and its
            // thickness is fixed by lineWidth.
            line.sizeDelta = new Vector2(lineWidth, Vector3.Distance(rect.anchoredPosition, lastRect.anchoredPosition));
            FindDirection(lastRect);
        }
    }

    public void SetLevelConfig(Level level, bool isInteracteable)
    {
        this.level = level;
        subLevelIndex = level.currentSubLevelIndex;
        canPlay = isInteracteable;
        // A fully played level keeps the white, interactable look but has canPlay cleared, so a
        // click spins the icon instead of opening the info view.
        if (isInteracteable && level.IsAllSubLevelPlayed())
        {
            canPlay = false;

        }
        // The number of lit stars equals currentSubLevelIndex: index 2 lights the first two stars,
        // and an index past stars.Length lights them all.
        SetStars(subLevelIndex);
        // This call reads canPlay, so it must come after canPlay is set above.
        SetButtonState(isInteracteable);
    }

    public void OnLevelButtonClicked()
    {
        if (canPlay)
        {
            GuiManager.instance.gamePlayLevelInfoView.ShowView(level, true);
        }
        else
        {
            // The unlock hint appears only for levels that are not fully played, and it is given
            // the number of the next level after those cleared.
            if (!level.IsAllSubLevelPlayed())
            {
                GuiManager.instance.unlockHintView.ShowView(LevelUnlockManager.instance.noOfLevelCleared + 1);
            }                
            AnimateBat();
        }
    }

    public void AnimateBat()
    {
        // Stopping the running spin first keeps two coroutines from writing the same transforms;
        // the new spin starts from the pose taken before the first one, not from mid-spin.
        if (buttonAnimation != null)
            StopCoroutine(buttonAnimation);
        else
        {
            restRotation = backgroundImage.transform.eulerAngles;
            restPos1 = wing1.transform.localPosition;
            restPos2 = wing2.transform.localPosition;
        }
        buttonAnimation = StartCoroutine(RotateBat());
    }

    private void SetButtonState(bool isInteractable)
    {
        SetTicket();
        if (!isInteractable)
        {
            SetButtonItem(disableColor);
        }
        else
        {
            SetButtonItem(Color.white);
        }
    }

    private void SetButtonItem(Color color)
    {
        backgroundImage.color = color;
        bool setTicket;
        // The wings show only when the ticket is collected and the level is still playable, but
        // both wings get the colour even when hidden.
        if (level.IsTicketGot() && canPlay)
            setTicket = true;
        else
            setTicket = false;
        wing1.gameObject.SetActive(setTicket);
        wing2.gameObject.SetActive(setTicket);
        wing1.color = color;
        wing2.color = color;
    }

    private void SetTicket()
    {
        if (level.WillGetTicket() && canPlay)
        {
            ticket.gameObject.SetActive(true);
        }
        else
        {
            ticket.gameObject.SetActive(false);
        }
    }

    private bool IsTicketRecieved()
    {
        if (level.currentSubLevelIndex >= level.ticketOnIndex)
            return true;
        return false;
    }

    private void FindDirection(RectTransform targetRect)
    {
        Vector3 dir = targetRect.anchoredPosition - rect.anchoredPosition;
        // LookRotation around the Z axis points the line's up axis at the previous node, and 45
        // degrees is then added about Z.
        line.rotation = Quaternion.LookRotation(Vector3.forward, dir);
        line.eulerAngles += Vector3.forward * 45;
        line.SetParent(GuiManager.instance.levelSelectionView.lineParent);
    }

    void SetStars(int activeStars)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            if (i < activeStars)
            {
                stars[i].SetActive(true);
            }
            else
            {
                stars[i].SetActive(false);
            }
        }
    }

    IEnumerator RotateBat()
    {
        float i = 0;
        float rate = 2f;
        Vector3 curretRotation = restRotation;
        // The target is one full turn about Y from the saved rest rotation.
        Vector3 targetRotation = curretRotation + Vector3.up * 360;

        Vector3 pos1 = restPos1;
        Vector3 pos2 = restPos2;
        while (i < 1.0f)
        {
            // At a rate of 2 the spin takes about half a second. Vector3.Lerp clamps i, so the
            // last frame lands exactly on the target even if i passes 1.
            i += Time.deltaTime * rate;
            backgroundImage.transform.eulerAngles = Vector3.Lerp(curretRotation, targetRotation, i);
            // Each wing slides up to 3 units sideways, by the amount the curve gives at i.
            wing1.transform.localPosition = Vector3.Lerp(pos1, pos1 + Vector3.left * 3f, curve.Evaluate(i));
            wing2.transform.localPosition = Vector3.Lerp(pos2, pos2 + Vector3.right * 3f, curve.Evaluate(i));
            yield return 0;
        }
        // Clearing the handle makes the next AnimateBat take a fresh rest pose.
        buttonAnimation = null;
    }
}
