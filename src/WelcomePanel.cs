/*
 * When enabled, waits welComeMsgTime seconds, then slides the first text out to hidePos while the
 * second slides in to showPos, eased by curve. Each coroutine steps a 0-to-1 progress by
 * Time.deltaTime times its rate per frame, and sequences run in order by yielding StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WelcomePanel : MonoBehaviour
{
	public float welComeMsgTime;

	public float trainingMsgTime;

	//Step 1 variables
	public RectTransform imageParentTramform;
	public AnimationCurve curve;

	//Step 2 variable
	public Vector3 hidePos;
	public Vector3 showPos;

	public Text[] text;
	public RectTransform[] textRectTransform;
	public Color[] color;


	void OnEnable ()
	{
		StartCoroutine (MainAnimation2());
	}

	IEnumerator MainAnimation ()
	{	
		yield return StartCoroutine (TextAnimation(text[0]));
		yield return new WaitForSeconds (welComeMsgTime);
		yield return StartCoroutine (MidAnimation());
		yield return StartCoroutine (TextAnimation(text[1]));

	}

	IEnumerator MainAnimation2 ()
	{	
		yield return new WaitForSeconds (welComeMsgTime);
		yield return StartCoroutine (MidAnimation2());
	}

	IEnumerator TextAnimation (Text text)
	{
		// A rate of 1/3 makes the fade from color[1] to color[0] last three seconds.
		float rate = 0.33333333f;
		float i = 0.0f;

		while (i < 1.0f) {
			i += Time.deltaTime * rate;
			text.color = Color.Lerp (color [1], color [0], i);
			yield return 0;
		}
	}

	IEnumerator TextPositionAnimation (RectTransform rect, Vector3 targetPos)
	{
		// A rate of 2 gives a half-second move.
		float rate = 2.0f;
		float i = 0.0f;

		Vector3 pos = rect.anchoredPosition;

		while (i < 1.0f) {
			i += Time.deltaTime * rate;
			rect.anchoredPosition = Vector3.Lerp (pos, targetPos, curve.Evaluate (i));
			yield return 0;
		}
	}

	IEnumerator MidAnimation ()
	{
		float rate = 1.0f;
		float i = 0.0f;

		Vector3 pos = imageParentTramform.anchoredPosition;

		while (i < 1.0f) {
			i += Time.deltaTime * rate;
			text [0].color = Color.Lerp (color [0], color [1], i);
			// Moves the image parent to the point mirrored through its anchor, so (200,50) ends at
			// (-200,-50), over one second.
			imageParentTramform.anchoredPosition = Vector3.Lerp (pos, -pos, curve.Evaluate (i));
			yield return 0;
		}
	}

	IEnumerator MidAnimation2 ()
	{
		float rate = 2.0f;
		float i = 0.0f;

		// Start positions are read once so that each step lerps between fixed endpoints rather
		// than compounding.
		Vector3 pos1 = textRectTransform [0].anchoredPosition;
		Vector3 pos2 = textRectTransform [1].anchoredPosition;

		while (i < 1.0f) {
			i += Time.deltaTime * rate;
			textRectTransform [0].anchoredPosition = Vector3.Lerp (pos1, hidePos, curve.Evaluate (i));
			textRectTransform [1].anchoredPosition = Vector3.Lerp (pos2, showPos, curve.Evaluate (i));
			yield return 0;
		}
	}
}
