/*
 * Runs a room picker in which exactly one room object from rooms is shown at a time while the
 * player steps through them with arrow buttons. Each step clamps selectedRoomIndex and calls
 * ActiveRoom, which turns the other rooms off and starts PleaseWaitProgress for the target room.
 * That coroutine fades, waits, turns the room on, polls GameManager.instance.isSceneLoaded and
 * then restores the buttons. isAnimationRunning blocks input during the switch. SelectRoom stores
 * the chosen index under the PlayerPrefs key "SelectedRoomID", and OnDisable reads it back, so the
 * picker reopens on that room.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class EnvironmentSelectionView : MonoBehaviour
{
    public GameObject selectionContents;
    public GameObject environmentSelections;
    public List<GameObject> rooms;

    /// <summary>
    /// Index into rooms of the room now on screen; the slide handlers keep it within 0 to
    /// rooms.Count - 1.
    /// </summary>
    public int selectedRoomIndex = 0;
    /// <summary>
    /// Index confirmed by SelectRoom and saved to PlayerPrefs; it can differ from selectedRoomIndex
    /// while the player browses.
    /// </summary>
    public int activatedRoom = 0;
    public Image fadingSprite;
    public GameObject leftArrow;
    public GameObject rigthArrow;
    public GameObject selectionButton;
    public GameObject unlockButton;
    public Camera targetCamera;
    public Curve environmentCurve;
    public Transform roomParent;
    /// <summary>
    /// Read at selectedRoomIndex, so it needs one price for each room.
    /// </summary>
    public int[] roomPrices; 
    public GameObject lockObject;
    /// <summary>
    /// Read by room index for the title, the confirmation text and analytics, so it needs one name
    /// for each room.
    /// </summary>
    public string[] roomNames;

    /// <summary>
    /// Set by PleaseWaitProgress from its start until half a second after the fade-out; the slide,
    /// select, cancel, back and Escape paths return early while it is set.
    /// </summary>
    bool isAnimationRunning = false;
    public CanvasGroup roomSelectedPanel;
    public Text roomSelectedInfoLable;

    void OnDisable()
    {
        // Every path that switches this object off leaves the next opening on the room last chosen.
        selectedRoomIndex = GetLastActivetedRoomID();

        foreach (var gObj in rooms)
        {
            gObj.SetActive(false);
        }

        // Matches the subscription in OnEnable, so the handler is not registered twice after the
        // view is enabled again.
        GuiManager.onTopBack -= OnTopBack;
    }

    void OnEnable()
    {
        selectionButton.SetActive(true);
        ActiveSelectionButton();
        // Undoes AnimatationRoomScale, which leaves the camera at depth 6 with a zero-size rect.
        targetCamera.depth = 4;
        targetCamera.rect = new Rect(0, 0, 1, 1);
        environmentSelections.SetActive(true);

        ActiveRoom(selectedRoomIndex);
        GuiManager.onTopBack += OnTopBack;
    }

    void Update() 
    {
        if (Input.GetKeyDown(KeyCode.Escape)) 
        {
            // Escape is ignored during a room switch and while the popup or in-app view is open.
            if (!isAnimationRunning)
                if (!GuiManager.instance.popUpMessagePanel.gameObject.activeSelf)
                    if (!GuiManager.instance.inAppView.gameObject.activeSelf)
                    {
                        CancelSelection();
                    }
        }
    }

    public void OnTopBack()
    {
        if (isAnimationRunning)
        {
            return;
        }

        GuiManager.instance.topBarView.ReverseAnimation();
        // OnTopBack, SelectRoom and CancelSelection all close the view with the same three object
        // groups; only the fade length and the top bar delay differ.
        GuiManager.instance.StartFadeInOutAlpha(0.6f, new GameObject[]{ GuiManager.instance.selectionPanel.gameObject},
            new GameObject[]{this.gameObject, environmentSelections, selectionContents },
            new GameObject[]{ GuiManager.instance.topBarView.gameObject });
    }

    public void UnlockItem()
    {
        SoundManager.instance.PlayButtonClickDuo();

        lockObject.SetActive(false);
        selectionButton.SetActive(true);
        unlockButton.SetActive(false);

        // The unlock is written to the shared data table by room index.
        DataManager.instance.tableTennisData.RoomLockStatus[selectedRoomIndex] = false;
    }

    public void OnSlideLeft() 
    {
        if (isAnimationRunning)
            return;
        SoundManager.instance.PlayButtonClickDuo();

        selectedRoomIndex--;
        // At index 0, pressing left gives -1, which clamps back to 0; ActiveRoom then finds that
        // room already active and starts no reload.
        selectedRoomIndex = Mathf.Clamp(selectedRoomIndex, 0, rooms.Count - 1);
        ChangeRoom();
    }

    public void OnSlideRight()
    {
        if (isAnimationRunning)
            return;
        SoundManager.instance.PlayButtonClickDuo();

        selectedRoomIndex++;
        selectedRoomIndex = Mathf.Clamp(selectedRoomIndex, 0, rooms.Count - 1);
        ChangeRoom();
    }

    public void SelectRoom()
    {
        if (isAnimationRunning)
            return;
        SoundManager.instance.PlayButtonClickDuo();

        activatedRoom = selectedRoomIndex;

        GuiManager.instance.topBarView.ReverseAnimation(0.6f);
        GuiManager.instance.StartFadeInOutAlpha(0.7f, new GameObject[] { GuiManager.instance.selectionPanel.gameObject },
            new GameObject[] { this.gameObject, environmentSelections, selectionContents},
            new GameObject[] { GuiManager.instance.topBarView.gameObject });

        PlayerPrefs.SetInt("SelectedRoomID", activatedRoom);

        // Example: with roomNames[2] set to "Garden", the label reads "Garden has been selected.".
        roomSelectedInfoLable.text = string.Empty + roomNames[activatedRoom] + " has been selected.";
        GuiManager.instance.ShowRoomSelectedInfo(roomSelectedPanel);

        GameAnalyticsManager.Instance.TrackEnvironmentUsed(roomNames[activatedRoom]);

    }

    public void CancelSelection()
    {
        if (isAnimationRunning)
            return;
        SoundManager.instance.PlayButtonClickDuo();

        GuiManager.instance.topBarView.ReverseAnimation(0.6f);
        GuiManager.instance.StartFadeInOutAlpha(0.6f, new GameObject[] { GuiManager.instance.selectionPanel.gameObject },
            new GameObject[] { this.gameObject, environmentSelections, selectionContents },
            new GameObject[] { GuiManager.instance.topBarView.gameObject });
    }

    public void OnUnlockRoom()
    {
        SoundManager.instance.PlayButtonClickDuo();

        GuiManager.instance.lockMessageView.ShowMessage(roomPrices[selectedRoomIndex], true);
    }

    public int GetLastActivetedRoomID()
    {
        if (PlayerPrefs.HasKey("SelectedRoomID"))
        {
            return PlayerPrefs.GetInt("SelectedRoomID");
        }

        // When nothing has been saved yet, the first room is used.
        return 0;
    }

    public void ActiveRoom(int index, bool isCanceled = false)
    {
        for (int i = 0; i < rooms.Count; i++)
        {
            if (index == i)
            {
                // An already active room is not reloaded, so isSceneLoaded is reset only when a
                // switch really happens.
                if (!rooms[i].activeSelf)
                {
                    GameManager.instance.isSceneLoaded = false;
                    // Unity cannot start a coroutine on an inactive object, so the room is only
                    // turned on here while this view is active.
                    if (this.gameObject.activeSelf)
                    StartCoroutine(PleaseWaitProgress(rooms[i], isCanceled, i));
                }
            }
            else
            {
                // Non-target rooms go off at once, before the 2.5 second wait in
                // PleaseWaitProgress.
                rooms[i].SetActive(false);
            }
        }
    }

    void ChangeRoom()
    {
        if (!isAnimationRunning)
            StartCoroutine(FadeAlpha(0.25f));
    }

    IEnumerator PleaseWaitProgress(GameObject targetRoom, bool isCanceled = false, int index = 0)
    {
        isAnimationRunning = true;
        GuiManager.instance.fadeController.TriggerFadeIn();
        // Gives the fade-in time to cover the screen before the room is swapped.
        yield return new WaitForSeconds(2.5f);

        // Resets the camera so that each room opens from the same view.
        targetCamera.transform.rotation = Quaternion.identity;
        targetCamera.fieldOfView = 60;

        targetRoom.SetActive(true);
        GuiManager.instance.topBarView.labelTitle.text = "[ " + roomNames[index] + " ]";
       
        // Checks once per frame until the flag set false in ActiveRoom becomes true.
        while (!GameManager.instance.isSceneLoaded)
        {
            yield return 0;
        }

        if(!selectionContents.activeSelf)
            selectionContents.SetActive(true);

        GuiManager.instance.selectionPanel.gameObject.SetActive(false);
        GuiManager.instance.topBarView.gameObject.SetActive(true);
        ActiveSelectionButton();
        lockObject.SetActive(false);
        unlockButton.SetActive(false);
        selectionButton.SetActive(true);

        GuiManager.instance.fadeController.TriggerFadeOut();

        // On this path the camera is raised above the other views and shrinks away, which also
        // hides the arrows and the select button.
        if (isCanceled)
        {
            targetCamera.depth = 6;
            StartCoroutine(AnimatationRoomScale(0.4f));
        }

        yield return new WaitForSeconds(0.5f);
        isAnimationRunning = false;
    }

    void ActiveSelectionButton()
    {
        // The last index hides the right arrow and index 0 hides the left one; with a single room,
        // index 0 matches the first branch, so only the left arrow shows.
        if (selectedRoomIndex == rooms.Count - 1)
        {
            leftArrow.SetActive(true);
            rigthArrow.SetActive(false);
        }
        else if (selectedRoomIndex == 0)
        {
            leftArrow.SetActive(false);
            rigthArrow.SetActive(true);
        }
        else
        {
            leftArrow.SetActive(true);
            rigthArrow.SetActive(true);
        }
    }

    IEnumerator FadeAlpha(float time)
    {
        ActiveRoom(selectedRoomIndex);
        yield return 0;
    } 

    IEnumerator AnimatationRoomScale(float time)
    {
        selectionButton.SetActive(false);
        leftArrow.SetActive(false);
        rigthArrow.SetActive(false);

        float i = 0.0f;
        float rate = 1.0f / time;

        // With a time of 0.4 the panel shakes after 0.3 seconds, while the camera is still
        // shrinking.
        StartCoroutine(ShakeSelectionPanelAfter(time * 0.75f));

        while (i < 1.0f)
        {
            i += rate * Time.deltaTime;

            // At a curve value of 1 the rect becomes (0.5, 0.5, 0.01, 0.01), a tiny square that
            // has shrunk toward the screen centre.
            var offset = Mathf.Lerp(0, 0.5f, environmentCurve.curve.Evaluate(i));
            var size = Mathf.Lerp(1, 0.01f, environmentCurve.curve.Evaluate(i));

            targetCamera.rect = new Rect(offset, offset, size, size);
            yield return 0;
        }

        // A zero-size rect hides this camera's output completely once the shrink ends.
        targetCamera.rect = new Rect(0, 0, 0, 0);

        GuiManager.instance.environmentSelectionListPanel.SetActive(false);

    }

    IEnumerator ShakeSelectionPanelAfter(float time)
    {
        yield return new WaitForSeconds(time);
       GuiManager.instance.selectionPanel.GetComponent<SelectionView>().Shaking();
    }
    IEnumerator AnimatationThread(float time)
    {
        float i = 0.0f;
        float rate = 1.0f / time;

        while (i < 1.0f)
        {
            i += time * Time.deltaTime;
            yield return 0;
        }
               
    }
}
