/*
 * Pulses the object's scale for as long as it is enabled: each cycle scales from `from` to `to`
 * and back, each half taking `time` seconds and shaped by `curve`.
 */
using UnityEngine;

public class TweenScaler : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;
    public AnimationCurve curve;

    public float time = 0.2f;

    private void OnEnable()
    {
        StartCoroutine(Animate());
    }

    System.Collections.IEnumerator Animate()
    {
        float i = 0;
        float rate = (1 / time);

        // i runs from 0 to 1 for the outward half and from 1 to 2 for the return half.
        while (i < 2)
        {
            i += Time.deltaTime * rate;
            if (i < 1)
            {
                this.transform.localScale = Vector3.Lerp(from, to, curve.Evaluate(i));
            }
            else
            {
                this.transform.localScale = Vector3.Lerp(to, from, curve.Evaluate(i - 1));
            }
            yield return null;
        }
        // The coroutine restarts itself so that the pulse repeats with no end.
        StartCoroutine(Animate());
    }
}
