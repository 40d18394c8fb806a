/*
 * Drives a UI callout beside a rotating bat model. SetDetail shows the label and either plays an
 * unlock sequence or goes straight to the idle state. The unlock path runs shake, line-grow,
 * join-grow and detail-fill coroutines one after another, then hands over to InitPoint. InitPoint
 * starts an endless sway and the progress fill and turns the bat's spin back on. Update watches
 * the bat's yaw and mirrors the point to the other side each time the bat turns into or out of its
 * back half, with isPosChange recording which side is current.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BatTogglePoint : MonoBehaviour
{
    [Header("Refferens")]
    public RectTransform pointRectTransform;
    public RectTransform joinRectTransform;
    public RectTransform detailRectTransform;
    public RectTransform lineRectTransform;
    public Image fillImage;
    public Text label;
    public Transform bat;

    [Header("Value")]
    public Vector2 animationTime;
    public Vector3 pointStartRotation;

    [Header("Animation Curve")]
    public AnimationCurve[] curves;
    public AnimationCurve shakeCurve;
    public AnimationCurve WidthCurve;

    [Header("particel System")]
    public GameObject pointParticle;
    public GameObject deatilParticle;

    /// <summary>
    /// Captured in OnEnable; only the magnitude of its x is used, as the distance from centre when
    /// the point is mirrored.
    /// </summary>
    private Vector2 startPos;

    private bool isPosChange;

    private float progress;

    private void OnEnable()
    {
        startPos = pointRectTransform.anchoredPosition;
    }

    private void Update()
    {
        // Yaw strictly between 90 and 270 is the back half; the flag makes the flip happen once
        // per crossing rather than every frame.
        if (bat.eulerAngles.y > 90)
        {
            if (bat.eulerAngles.y < 270)
            {
                if (!isPosChange)
                {
                    ChanagePosition();
                    isPosChange = true;
                }
            }
        }

        // Back in the front half with the flag set, the point flips back. Yaw of exactly 0, 90 or
        // 270 matches neither test, so no flip happens on such a frame.
        if (bat.eulerAngles.y > 270 && bat.eulerAngles.y < 360 && isPosChange || bat.eulerAngles.y > 0 && bat.eulerAngles.y < 90 && isPosChange)
        {
            ChanagePosition();
            isPosChange = false;
        }
    }

    /// <summary>
    /// Stores progress for FillAnimation, which fills from 0 up to this value; Image clamps fill
    /// amounts to 0–1.
    /// </summary>
    public void SetDetail(string itemName, float progress, bool isUnlocked)
    {
        gameObject.SetActive(true);
        pointRectTransform.transform.eulerAngles = pointStartRotation;
        joinRectTransform.transform.eulerAngles = pointStartRotation;
        detailRectTransform.transform.eulerAngles = Vector3.zero;
        this.progress = progress;
        label.text = itemName;

        if (isUnlocked)
        {
            // The bat's spin stays off for the whole unlock sequence; UnlockAnimation turns it
            // back on when it finishes.
            bat.gameObject.GetComponent<RotationAnimation>().enabled = false;
            StartCoroutine(UnlockAnimation());
        }
        else
        {
            InitPoint();
        }
    }

    /// <summary>
    /// Mirrors the point across x = 0. For example, with startPos.x = 150, a point at (150, 40)
    /// moves to (-150, 0), and the next call moves it to (150, 0). y becomes 0 each time.
    /// </summary>
    private void ChanagePosition()
    {
        if (pointRectTransform.anchoredPosition.x > 0)
        {
            pointRectTransform.anchoredPosition = Vector3.left * Mathf.Abs(startPos.x);
        }
        else
        {
            pointRectTransform.anchoredPosition = Vector3.right * Mathf.Abs(startPos.x);
        }
    }

    /// <summary>
    /// Line and join get their full widths, 230 and 120, and the detail is fully filled. These are
    /// the same end values the unlock sequence grows to, so both paths end in the same layout.
    /// </summary>
    private void InitPoint()
    {
        lineRectTransform.sizeDelta = new Vector2(230, 10);
        joinRectTransform.sizeDelta = new Vector2(120, 10);

        detailRectTransform.GetComponent<Image>().fillAmount = 1;

        // SlowMotionAnimation never finishes on its own; it stops only when coroutines on this
        // object stop, for example when the object is deactivated.
        StartCoroutine(SlowMotionAnimation());
        StartCoroutine(FillAnimation(.5f));

        bat.gameObject.GetComponent<RotationAnimation>().enabled = true;
    }

    /// <summary>
    /// Each pass picks a random duration between animationTime.x and animationTime.y and a random
    /// curve. It then turns the point and the join about z by the curve value, in opposite
    /// directions. For example, a 2 second pick gives rate 0.5, so i reaches 1 after about 2
    /// seconds of frames.
    /// </summary>
    private IEnumerator SlowMotionAnimation()
    {
        float i;
        while (true)
        {
            float rate = 1 / UnityEngine.Random.Range(animationTime.x, animationTime.y);
            AnimationCurve curve = curves[UnityEngine.Random.Range(0, curves.Length)];

            i = 0;
            while (i < 1)
            {
                i += Time.deltaTime * rate;
                pointRectTransform.transform.eulerAngles = pointStartRotation + Vector3.forward * curve.Evaluate(i);
                joinRectTransform.transform.eulerAngles = pointStartRotation + Vector3.back * curve.Evaluate(i);
                // Held at zero world rotation every frame while the point and join turn.
                detailRectTransform.transform.eulerAngles = Vector3.zero;
                yield return 0;
            }

            yield return 0;
        }
    }

    /// <summary>
    /// Starts from collapsed sizes (line -10 wide, join 0) and an empty detail. Yielding a nested
    /// coroutine waits for it to finish, so the steps run strictly in order: 2 s of shaking, 0.5 s
    /// each for line and join, then 1 s of detail fill.
    /// </summary>
    private IEnumerator UnlockAnimation()
    {
        lineRectTransform.sizeDelta = new Vector2(-10, 10);
        joinRectTransform.sizeDelta = new Vector2(0, 10);

        detailRectTransform.GetComponent<Image>().fillAmount = 0;
        pointParticle.SetActive(true);

        yield return ShakeAnimation(.5f);
        yield return WidthAnimation(.5f, lineRectTransform, new Vector2(-10, 10), new Vector2(230, 10));
        yield return WidthAnimation(.5f, joinRectTransform, new Vector2(0, 10), new Vector2(120, 10));

        yield return DetailAnimation(1);

        pointParticle.SetActive(false);

        bat.GetComponent<RotationAnimation>().enabled = true;

        InitPoint();
    }

    /// <summary>
    /// Plays shakeCurve four times, each over time seconds, scaling the scale captured at the
    /// start; with time 0.5 this lasts about 2 s.
    /// </summary>
    private IEnumerator ShakeAnimation(float time)
    {
        float i = 0;
        float rate = 1 / time;

        Vector3 size = pointRectTransform.localScale;

        for (int x = 0; x < 4; x++)
        {
            i = 0;
            while (i < 1)
            {
                i += Time.deltaTime * rate;
                pointRectTransform.localScale = size * shakeCurve.Evaluate(i);
                yield return 0;
            }

            yield return 0;
        }
    }

    /// <summary>
    /// On the last frame i can pass 1 slightly, so WidthCurve is read just past its end and the
    /// final size is whatever the curve gives there.
    /// </summary>
    private IEnumerator WidthAnimation(float time, RectTransform rect, Vector2 startSize, Vector2 tergetSize)
    {
        float i = 0;
        float rate = 1 / time;

        while (i < 1)
        {
            i += Time.deltaTime * rate;
            rect.sizeDelta = Vector2.Lerp(startSize, tergetSize, WidthCurve.Evaluate(i));
            yield return 0;
        }
    }

    private IEnumerator DetailAnimation(float time)
    {
        float i = 0;
        float rate = 1 / time;
        deatilParticle.SetActive(true);
        Image image = detailRectTransform.GetComponent<Image>();
        while (i < 1)
        {
            i += Time.deltaTime * rate;
            image.fillAmount = Mathf.Lerp(0, 1, i);
            // Turns the detail particle through one full turn about z, in the negative direction,
            // while the fill goes from 0 to 1.
            deatilParticle.transform.eulerAngles = Vector3.Lerp(Vector3.zero, Vector3.back * 360, i);
            yield return 0;
        }
        deatilParticle.SetActive(false);
    }

    /// <summary>
    /// Lerp clamps i, so the fill ends exactly at progress. For example, progress 0.6 with time 0.5
    /// reaches 0.3 after about 0.25 s.
    /// </summary>
    private IEnumerator FillAnimation(float time)
    {
        float i = 0;
        float rate = 1 / time;

        while (i < 1)
        {
            i += Time.deltaTime * rate;
            fillImage.fillAmount = Mathf.Lerp(0, progress, i);
            yield return 0;
        }
    }
}
