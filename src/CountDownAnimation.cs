/*
 * Fades and scales a number in over about 0.15 s of unscaled time, holds it 0.25 s of real time,
 * then fades it out over about 0.15 s, so it runs even while Time.timeScale is 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CountDownAnimation : MonoBehaviour
{
    public Text text;
    public CanvasGroup cg;
    public AnimationCurve scaleCurve;
    // Update is called once per frame
    void Update()
    {
        // The A key starts a run showing 1.
        if (Input.GetKeyDown(KeyCode.A))
        {
            StartAnimation(1);
        }
    }

    public void StartAnimation(int number)
    {
        text.text = number.ToString();
        // Each call starts its own coroutine, so overlapping runs both write alpha and scale.
        StartCoroutine(DoAnimation());
    }

    IEnumerator DoAnimation()
    {
        float i = 0;
        var rate = 1 / 0.15f;
        while (i < 1)
        {
            i += Time.unscaledDeltaTime * rate;
            cg.alpha = i;
            text.transform.localScale = Vector3.one * scaleCurve.Evaluate(i);
            yield return 0;
        }

        yield return new WaitForSecondsRealtime(0.25f);

        i = 0;
        rate = 1 / 0.15f;
        while (i < 1)
        {
            i += Time.unscaledDeltaTime * rate;
            cg.alpha = 1 - i;
            yield return 0;
        }

    }
}
