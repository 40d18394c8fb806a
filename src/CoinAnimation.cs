/*
 * Flies a coin UI element from a start point toward a target rect, then plays a scale pop and
 * hides itself. StartCoinAniamtion stores the start point and the target, activates the object and
 * picks a random side-offset curve. The coroutine turns the coin toward the target and moves it
 * along that line while the curve pushes the child coin sideways. It then scales the coin by
 * endCurve with the glow on.
 */
using UnityEngine;
using System.Collections;

public class CoinAnimation : MonoBehaviour 
{
    public RectTransform childCoin;

    public GameObject starParticle;
    public GameObject glowParticle;

    public float learpAnimationTime;
    public float scalepAnimationTime;

    public AnimationCurve endCurve;

    public AnimationCurve[] curve;

    private RectTransform rect;

    private Vector3 pos;

    private RectTransform targetRectTransform;

	/// <summary>
	/// The SetActive(true) call in StartCoinAniamtion runs this before the coroutine reads rect.
	/// </summary>
	private void OnEnable()
    {
        rect = GetComponent<RectTransform>();
    }

    public void StartCoinAniamtion(Vector3 startPosition, RectTransform targetRect)
    {
        pos = startPosition;
        targetRectTransform = targetRect;
        gameObject.SetActive(true);
        StartCoroutine(coinAniamtion(UnityEngine.Random.Range(0, curve.Length)));
    }

    private IEnumerator coinAniamtion(int index)
    {
        float i = 0;
        float rate = 1 / learpAnimationTime;

        Vector3 direction = (targetRectTransform.transform.position - pos);
        // Points the coin's up axis at the target, so the child's local x offset lies sideways to
        // the flight path.
        rect.rotation = Quaternion.LookRotation(Vector3.forward, direction);
        childCoin.eulerAngles = Vector3.zero;
        starParticle.SetActive(true);

        // The flight starts 20% of the way toward the target, not at the given start point.
        pos = pos + (targetRectTransform.transform.position - pos) * .2f;

        while (i < 1)
        {
            i += Time.deltaTime * rate;
            // The target position is read every frame, so a target that moves is followed.
            rect.transform.position = Vector3.Lerp(pos, targetRectTransform.transform.position, i);
            // The curve value times 100 gives the sideways offset in anchored units.
            childCoin.anchoredPosition = Vector3.right * curve[index].Evaluate(i) * 100;
            yield return 0;
        }
        
        
        glowParticle.SetActive(true);
        rate = 1 / scalepAnimationTime;
        i = 0;
        while (i < 1)
        {
            i += Time.deltaTime * rate;
            rect.localScale = Vector3.one * endCurve.Evaluate(i);
            yield return 0;
        }
        
        starParticle.SetActive(false);
        glowParticle.SetActive(false);
        gameObject.SetActive(false);
    }
}
