/*
 * Gives a UI element press feedback: pointer down shrinks the target to 95% scale, and release or
 * exit grows it back. Each change runs as a coroutine on unscaled time, so it still plays while
 * Time.timeScale is 0. Each handler stops running coroutines before starting its own, so only one
 * writes the scale at a time. The isUp and isExit flags are cleared on each press and let only the
 * first of release or exit play the restore and reset the tint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Bomberman.UI
{
    /// <summary>
    /// UI Button Animation Controler.
    /// 1. When button pressed => target's scale lerp from 1 to 0.95 during 0.1s
    /// 2. When button released => target's scale lerp frmm 0.95 to 1 with animation curve during 0.15s
    /// 3. When touch exit => target's scale lerp from 0.95 to 1 during 0.1s
    /// </summary>
    public class ButtonAnimation : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        public Transform target;
        /// <summary>
        /// The steep start tangent makes the curve overshoot: at t = 0.5 it evaluates to about
        /// 1.99, so the LerpUnclamped in OnPointerUpAnim briefly scales the target to about 1.05
        /// before settling at 1.
        /// </summary>
        public AnimationCurve curve = new AnimationCurve(new Keyframe(0f, 0f, 8.763715f, 8.763715f), new Keyframe(1f, 1f, -3.152108f, -3.152108f));

        public bool colorChangeEffect;
        public Color color;

        [Header("particel Animation")]
        private bool isExit;
        private bool isUp;
        /// <summary>
        /// Read once in Awake, so release and exit restore the Image's starting color, not any
        /// color set on it later.
        /// </summary>
        private Color mainColor;
        private Image image;

        void Awake()
        {
            if (target == null)
            {
                target = transform;
            }

            image = gameObject.GetComponent<Image>();
            if (image != null)
                mainColor = image.color;
        }

        void OnEnable()
        {
            // Undoes a shrink left over from a coroutine cut off when the object was deactivated,
            // so the button never reappears at 0.95.
            target.localScale = Vector3.one;

            isExit = false;
            isUp = false;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            isExit = false;
            isUp = false;

            // Without this, an unfinished restore coroutine would keep writing the scale against
            // the new shrink.
            StopAllCoroutines();
            StartCoroutine(OnPointerDownAnim());

            ChangeColor(color);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // After the pointer has left, a later release plays nothing, because exit has already
            // restored scale and color.
            if (isExit) return;

            isUp = true;

            StopAllCoroutines();
            StartCoroutine(OnPointerUpAnim());

            ChangeColor(mainColor);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            // After a release, leaving the button does not restart the restore that is already
            // playing.
            if (isUp) return;

            isExit = true;

            StopAllCoroutines();
            StartCoroutine(OnPointerExitAnim());

            ChangeColor(mainColor);
        }

        void ChangeColor(Color color)
        {
            if (image != null && colorChangeEffect)
            {
                image.color = color;
            }
        }

        IEnumerator OnPointerDownAnim()
        {
            float i = 0f;
            // The step is 10 per second, so i reaches 1 after 0.1 s: at 60 fps i grows about 0.167
            // a frame and the loop ends in about 6 frames.
            float rate = 1.0f / 0.1f;

            while (i < 1f)
            {
                i += Time.unscaledDeltaTime * rate;
                // Lerp clamps i above 1, so the last frame lands exactly on 0.95.
                target.localScale = Vector3.one * Mathf.Lerp(1f, 0.95f, i);
                yield return 0;
            }
        }

        IEnumerator OnPointerUpAnim()
        {
            float i = 0f;
            float rate = 1.0f / 0.15f;

            while (i < 1f)
            {
                i += Time.unscaledDeltaTime * rate;
                target.localScale = Vector3.one * Mathf.LerpUnclamped(0.95f, 1f, curve.Evaluate(i));
                yield return 0;
            }
        }

        IEnumerator OnPointerExitAnim()
        {
            float i = 0f;
            float rate = 1.0f / 0.1f;

            while (i < 1f)
            {
                i += Time.unscaledDeltaTime * rate;
                target.localScale = Vector3.one * Mathf.Lerp(0.95f, 1f, i);
                yield return 0;
            }
        }
    }
}
