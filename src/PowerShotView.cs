/*
 * Drives a power-shot meter that animates a fill image toward progress values. Reaching 100 plays
 * an effect, sets the front player's double-tap flag and reports the use to analytics. Enabling
 * the object shows the button only in selector and career modes, clears the effect and animates
 * the fill back to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerShotView : MonoBehaviour
{
    public GameObject goButton;
    public Image imageFill;
    public Animator anim;
    public GameObject goEffects;

    Coroutine coroutineFill;

    void OnEnable()
    {
        // Selector and career modes have power shot
        if (GameManager.instance.matchMode == MatchMode.SELECTOR
            || GameManager.instance.matchMode == MatchMode.CAREER)
        {
            goButton.SetActive(true);
        }
        else
        {
            goButton.SetActive(false);
        }

        ResetSliderToo();
    }

    public void SetProgress(int value)
    {
        // Only have a single use per reserve
        if (GameManager.instance.frontPlayer.dragDetector.isDoubleTap)
        {
            return;
        }

        // Progress is a percentage, so a value of 50 gives a fill of 0.5.
        SetSliderValue(value / 100.0f, true);

        // Only exactly 100 triggers the effect and the flag; a value above 100 does not.
        if (value == 100)
        {
            ShowEffect();

            // While this flag is set, later calls return early.
            GameManager.instance.frontPlayer.dragDetector.isDoubleTap = true;

            GameAnalyticsManager.Instance.TrackPowerShotUsed();
        }
    }

    void ShowEffect()
    {
        anim.enabled = true;
        goEffects.SetActive(true);
    }

    internal void Reset()
    {
        anim.enabled = false;
        // Clears any rotation and scale left on the animated transform.
        anim.transform.localEulerAngles = Vector3.zero;
        anim.transform.localScale = Vector3.one;
        goEffects.SetActive(false);
    }

    void ResetSliderToo()
    {
        Reset();
        SetSliderValue(0f, true);
    }

    void SetSliderValue(float targetVal, bool isAnim)
    {
        if (isAnim)
        {
            if (coroutineFill != null)
            {
                StopCoroutine(coroutineFill);
            }
            // Starting from the current fill keeps the bar continuous when a running animation is
            // replaced.
            coroutineFill = StartCoroutine(DoFillAnim(imageFill.fillAmount, targetVal));
        }
        else
        {
            imageFill.fillAmount = targetVal;
        }
    }

    IEnumerator DoFillAnim(float startVal, float targetVal)
    {
        float i = 0.0f;
        // At rate 5 the fill takes about 0.2 seconds. The last step can push i past 1, but Lerp
        // clamps it, so the fill ends on the target.
        float rate = 5.0f;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            imageFill.fillAmount = Mathf.Lerp(startVal, targetVal, i);
            yield return null;
        }

        coroutineFill = null;
    }
}
