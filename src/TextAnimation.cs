using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TextAnimation : MonoBehaviour
{

	public Text text;

	public float animationTime;
	public bool  scale;
	public bool  alpha;

	public AnimationCurve scaleCurve;

	Color endColor;

	void Awake ()
	{
		// Taken once, so a fade cut off by a disable does not become the next fade's target.
		endColor = text.color;
	}

	void OnEnable ()
	{
		StartCoroutine (AnimationOfText ());
	}

	IEnumerator AnimationOfText ()
	{
		float rate = 1.0f / animationTime;
		float i = 0.0f;

		Color startColor = endColor;

		startColor.a = 0;

		// i can overshoot 1 on the last frame; Color.Lerp clamps it, so the final colour is the
		// one the text had when it woke.
		while (i < 1.0f) {
			i += Time.deltaTime * rate;

			if (alpha) {
				text.color = Color.Lerp (startColor, endColor, i);
			}

			if (scale) {
				// Scale is driven by the curve, so a curve that rises above 1 makes the text
				// overshoot before settling.
				transform.localScale = Vector3.Lerp (Vector3.zero, Vector3.one, scaleCurve.Evaluate (i));
			}

			yield return 0;
		}
	}

}
