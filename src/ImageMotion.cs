/*
 * Each enable slides this RectTransform in a straight line from its current anchored position to
 * targetPos over time seconds, and disabling halts the move.
 */
using UnityEngine;
using System.Collections;

public class ImageMotion : MonoBehaviour
{
	
	public AnimationCurve curve;
	public Vector3 position;
	public float time;
	public Vector3 targetPos;

	RectTransform rect;

	Coroutine anim;

	void OnEnable ()
	{
		rect = GetComponent<RectTransform>();
		anim = StartCoroutine (ImageAnimation());
	}

	void OnDisable ()
	{
		StopCoroutine (anim);
	}

	IEnumerator ImageAnimation ()
	{
		float rate = 1.0f / time;
		float i = 0;

		Vector3 pos = rect.anchoredPosition;

		while (i < 1.0f) {
			i += Time.deltaTime * rate;
			// Vector3.Lerp clamps i, so an overshooting last frame lands exactly on targetPos.
			rect.anchoredPosition = Vector3.Lerp (pos, targetPos, i);
			yield return 0;
		}
	}
}
