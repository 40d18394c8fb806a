/*
 * Drives a slide-out game mode picker. An arrow button toggles the panel between the from and to
 * anchored positions while rotating the arrow. Choosing a difficulty saves it to PlayerPrefs under
 * "GameMode", refreshes the buttons, slides the panel closed and tells GuiManager to apply the
 * mode and start play.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameModeView : MonoBehaviour
{
    public RectTransform gameModeContent;
    public RectTransform arrow;
    public Vector3 from;
    public Vector3 to;
    public GameObject alphaImage;
    public Button[] gameModeButtons;
    bool isAnimationRunnig = false;

    void OnEnable()
    {
        SetGameMode();
    }

    public void OnModeArrow()
    {
        if (!isAnimationRunnig)
        {
            // An arrow at 0 degrees means the panel is closed. Opening turns the arrow to 180
            // degrees and shows the dimming image.
            if (arrow.localEulerAngles.z == 0)
            {
                SoundManager.instance.PlayPanelSlideIn();
                alphaImage.SetActive(true);
                StartCoroutine(SlideGameMode(from, to, Vector3.forward * 180));
                // Moving to the last sibling draws this view above its siblings while the panel is
                // open.
                transform.SetAsLastSibling();
            }
            else
            {
                StartCoroutine(SlideGameMode(to, from, Vector3.zero));
                SoundManager.instance.PlayPanelSlideOut();
            }
        }
    }

    public void OnDifficulty(int level)
    {
        // The mode is stored 1-based, so the default 0 matches no button. For example, level 1 is
        // stored as 2, and SetGameMode then disables gameModeButtons[1].
        PlayerPrefs.SetInt("GameMode", level + 1);
        SetGameMode();
        StartCoroutine(SlideGameMode(to, from, Vector3.zero));
        GuiManager.instance.SetGameMode();
        GuiManager.instance.OnPlay();
    }

    public void SetGameMode()
    {
        int currentGameMode = PlayerPrefs.GetInt("GameMode", 0);

        for (int i = 0; i < gameModeButtons.Length; i++)
        {
            if ((i + 1) == currentGameMode)
            {
                gameModeButtons[i].interactable = false;
            }
            else
            {
                gameModeButtons[i].interactable = true;
            }
        }
    }

    IEnumerator SlideGameMode(Vector3 from, Vector3 to, Vector3 arrowAngle)
    {
        isAnimationRunnig = true;
        float i = 0;
        // A fixed rate of 2 makes every slide last about 0.5 s.
        float rate = 2;
        Vector3 fromAngle = arrow.localEulerAngles;
        while (i < 1)
        {
            i += rate * Time.deltaTime;
            gameModeContent.anchoredPosition = Vector3.Lerp(from, to, i);
            arrow.localEulerAngles = Vector3.Lerp(fromAngle, arrowAngle, i);
            yield return 0;
        }
        isAnimationRunnig = false;
        // The dimming image is hidden only when the arrow ends back at 0 degrees, that is, after a
        // closing slide.
        if (arrow.localEulerAngles.z == 0)
        {
            alphaImage.SetActive(false);
        }
    }
}
