/*
 * Plays a pop-up's open and close animation. `popUpObject` scales between two vectors and, unless
 * `ignorBlackBG` is set, the background image's colour is sampled from a gradient, each driven by
 * its own curve. In and out use separate curves and durations, and out runs the scale in reverse.
 * Each call stops any running animation first, so the newer call wins. The optional callback runs
 * at the end, before the optional self-deactivation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopUpInOutAnimation : MonoBehaviour
{
    public Image backgroundBlackImage;
    public Transform popUpObject;

    /// <summary>
    /// The colour curve's output is used as the gradient position, so a curve value of 0 gives the
    /// gradient's left colour and 1 its right.
    /// </summary>
    [Space(5)]
    public Gradient bgColor;

    [Space(5)] 
    public AnimationCurve bgAnimatonInCurve;
    public AnimationCurve bgAnimatonOutCurve;

    [Space(5)]
    public AnimationCurve popUpAnimatonInCurve;
    public AnimationCurve popUpAnimatonOutCurve;

    /// <summary>
    /// The start scale is the closed pose: `AnimateIn` grows from it and `AnimateOut` shrinks back
    /// to it.
    /// </summary>
    [Space(5)]
    public Vector3 poUpStartScale;
    public Vector3 popUpEndScale;

    [Space(5)]
    public float inSpeed;
    public float outSpeed;

    [Space(5)] 
    public bool animateOnEnable;
    public bool ignorBlackBG;

    /// <summary>
    /// This is true from the first frame of an animation until just after its callback has run.
    /// </summary>
    [HideInInspector]
    public bool isAnimating;
    void OnEnable()
    {
        if (animateOnEnable)
        {
            AnimateIn();
        }
    }

    public void AnimateIn()
    {
        Animate(poUpStartScale, popUpEndScale, inSpeed, bgAnimatonInCurve, popUpAnimatonInCurve);
    }

    public void AnimateOut(bool deactivateSelf = false)
    {
        // The guard is needed because a coroutine cannot be started on an inactive object.
        if (this.gameObject.activeSelf)
        {
            Animate(popUpEndScale, poUpStartScale, outSpeed, bgAnimatonOutCurve, popUpAnimatonOutCurve,null,deactivateSelf);
        }
    }

    public void AnimateIn(Action action = null)
    {
        Animate(poUpStartScale, popUpEndScale, inSpeed, bgAnimatonInCurve, popUpAnimatonInCurve, action);
    }

    public void AnimateOut(Action action = null, bool deactivateSelf = false)
    {
        if (this.gameObject.activeSelf)
        {
            Animate(popUpEndScale, poUpStartScale, outSpeed, bgAnimatonOutCurve, popUpAnimatonOutCurve, action, deactivateSelf);
        }
    }

    void Animate(Vector3 startScale, Vector3 endScale, float speed, AnimationCurve colorCurve, AnimationCurve scaleCurve, Action action = null, bool deactivateSelf = false)
    {
        // Stopping the earlier coroutine also drops its pending callback and deactivation, so
        // those never happen.
        StopAllCoroutines();
        if (!ignorBlackBG)
            StartCoroutine(AnimateAll(startScale, endScale, speed, colorCurve, scaleCurve, action, deactivateSelf));

        if (ignorBlackBG)
        {
            // With ignorBlackBG only the scale is animated, so the background keeps its colour.
            StartCoroutine(AnimateAllWithoutBlackBg(startScale, endScale, speed, colorCurve, scaleCurve, action, deactivateSelf));
        }
    }

    IEnumerator AnimateAll(Vector3 startScale, Vector3 endScale, float speed, AnimationCurve colorCurve, AnimationCurve scaleCurve, Action action = null, bool deActiveSelf = false)
    {
        isAnimating = true;
        float i = 0;
        // `speed` is a duration in seconds; for example, 0.25 gives a rate of 4 and finishes in
        // about a quarter second.
        float rate = 1 / speed;

        while(i < 1)
        {
            // Unscaled time keeps the animation running while `Time.timeScale` is 0.
            i += rate * Time.unscaledDeltaTime;

            popUpObject.localScale = Vector3.Lerp(startScale, endScale, scaleCurve.Evaluate(i));

            backgroundBlackImage.color = bgColor.Evaluate(colorCurve.Evaluate(i));

            yield return 0;
        }

        // `i` usually overshoots 1, so the pose is set once more at exactly 1 to land on the
        // curves' end values.
        popUpObject.localScale = Vector3.Lerp(startScale, endScale, scaleCurve.Evaluate(1));
        backgroundBlackImage.color = bgColor.Evaluate(colorCurve.Evaluate(1));

        if(action != null)
        {
            // The callback runs while `isAnimating` is still true and before any deactivation.
            action();
        }
        isAnimating = false;
        if (deActiveSelf)
        {
            gameObject.SetActive(false);
        }        
    }

    /// <summary>
    /// This follows the same steps as `AnimateAll` but never touches the background, so
    /// `colorCurve` goes unused here.
    /// </summary>
    IEnumerator AnimateAllWithoutBlackBg(Vector3 startScale, Vector3 endScale, float speed, AnimationCurve colorCurve, AnimationCurve scaleCurve, Action action = null, bool deActiveSelf = false)
    {
        isAnimating = true;
        float i = 0;
        float rate = 1 / speed;

        while (i < 1)
        {
            i += rate * Time.unscaledDeltaTime;

            popUpObject.localScale = Vector3.Lerp(startScale, endScale, scaleCurve.Evaluate(i));
            yield return 0;
        }

        popUpObject.localScale = Vector3.Lerp(startScale, endScale, scaleCurve.Evaluate(1));

        if (action != null)
        {
            action();
        }
        isAnimating = false;
        if (deActiveSelf)
        {
            gameObject.SetActive(false);
        }
    }
}
