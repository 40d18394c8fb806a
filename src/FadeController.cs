/*
 * Fades a UI Image's colour or a CanvasGroup's alpha with coroutines. Start fills any missing
 * Image or CanvasGroup from this GameObject, then, if repeating, loops the image colour along
 * fadeCurve forever. The trigger methods fade the CanvasGroup and leave the object active or
 * inactive when done.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FadeController : MonoBehaviour
{
	[Header("REFERENCE")]
	public Image fadeTarget;
	public CanvasGroup canvasGroup;
	
	[Header("FADE PARAMETERS")]
	public Color fullColor;
	public Color zeroColor;
	public float fadetime;

	[Header("REPEAT BEHAVIOUR")]
	public bool isReapeting;
	public AnimationCurve fadeCurve;


	void Start ()
	{
		HandleImageNullReference();

		if(isReapeting)
		{
			StartCoroutine(FadeOverTimeCycle());
		}
	}

	public void TriggerFadeIn()
	{
		// Activate first, because Unity cannot start a coroutine on an inactive GameObject.
		gameObject.SetActive(true);
		StartCoroutine(FadeCanvasGroupOverTime(1, true));
	}

	public void TriggerFadeOut()
	{
		StartCoroutine(FadeCanvasGroupOverTime(0, false));
	}

	void HandleImageNullReference()
	{
		if(fadeTarget == null)
		{
			fadeTarget = gameObject.GetComponent<Image>();
		}
		if(canvasGroup == null)
		{
			canvasGroup = gameObject.GetComponent<CanvasGroup>();
		}
	}

	IEnumerator FadeOverTime(Color start, Color end, float duration, bool endState = true)
	{
		float t = 0;

		while(t < duration)
		{
			float normalizedTime = t / duration;
			fadeTarget.color = Color.Lerp(start, end, normalizedTime);
			yield return null;
			t += Time.deltaTime;
		}

		gameObject.SetActive(endState);
	}

	IEnumerator FadeOverTimeCycle()
	{
		float i = 0.0f;
		// Uses unscaled time, so it keeps running when timeScale is zero; with fadetime 2, rate is
		// 0.5 and each cycle lasts about 2 seconds.
		float rate = 1.0f / fadetime;

		while (true)
		{
			while (i < 1.0f)
			{
				i += rate * Time.unscaledDeltaTime;
				fadeTarget.color = Color.Lerp(zeroColor, fullColor, fadeCurve.Evaluate(i));
				yield return 0;
			}

			// Resetting restarts the curve at zero, so the colour jumps back rather than
			// reversing.
			i = 0;
		}
	}

	IEnumerator FadeCanvasGroupOverTime(float target, bool endState = true)
	{
		float t = 0;

		while(t < fadetime)
		{
			float normalizedTime = t / fadetime;
			// Lerps from the current alpha, not the starting one, so the fade eases in; at
			// normalizedTime 0.5 alpha covers half the remaining gap.
			canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, target, normalizedTime);
			yield return null;
			t += Time.deltaTime;
		}

		// A fade-out ends inactive; a fade-in stays active.
		gameObject.SetActive(endState);
	}
} 
