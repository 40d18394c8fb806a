/*
 * One overlay serves every guide step in two modes: simple-click, and force-click, which places a
 * hole of a given size over a target with four panels around it. Each Show call stores a single
 * callback, replacing the previous one. OnClick hides the view and then runs that callback, which
 * lets it chain the next step by calling a Show method again. Every show restarts the message
 * box's scale animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuideLineMsgView : MonoBehaviour
{
	public GameObject goMsg;
	public Text textMsg;
	[Header ("SimpleClick")]
	public GameObject[] goSimpleClick;

	[Header ("ForceClick")]
	public GameObject[] goForceClick;
	public Transform transformForceButton;
	public RectTransform rtForceButton;
	public RectTransform rtLeft, rtRight, rtTop, rtBottom;

	[Header ("Animation Curve")]
	public AnimationCurve curve;

	Action onClick;

	public void ShowViewSimpleClick (string msg, Action onClick, int msgBoxY = 0)
	{
		this.onClick = onClick;

		textMsg.text = msg;
		(goMsg.transform as RectTransform).anchoredPosition = new Vector2 (0, msgBoxY);
		goMsg.SetActive (true);
		SetActiveObjs (goSimpleClick, true);
		SetActiveObjs (goForceClick, false);
		// The object is activated before StartCoroutine, because Unity can't start a coroutine on
		// an inactive object.
		gameObject.SetActive (true);
		StartCoroutine (Animation ());
	}

	public void ShowViewForceClick (string msg, Transform positionRef, Action onClick, int height = 128, int width = 256, int msgBoxY = 0)
	{
		this.onClick = onClick;

		textMsg.text = msg;
		(goMsg.transform as RectTransform).anchoredPosition = new Vector2 (0, msgBoxY);
		goMsg.SetActive (true);
		transformForceButton.position = positionRef.position;
		SetHeightWidth (height, width);
		SetActiveObjs (goSimpleClick, false);
		SetActiveObjs (goForceClick, true);
		gameObject.SetActive (true);
		StartCoroutine (Animation ());
	}

	public void ShowViewForceClickNoMsg (Transform positionRef, Action onClick, int height = 128, int width = 256)
	{
		this.onClick = onClick;

		goMsg.SetActive (false);
		transformForceButton.position = positionRef.position;
		SetHeightWidth (height, width);
		SetActiveObjs (goSimpleClick, false);
		SetActiveObjs (goForceClick, true);
		gameObject.SetActive (true);
		StartCoroutine (Animation ());
	}

	public void HideView ()
	{
		gameObject.SetActive (false);
	}

	void SetActiveObjs (GameObject[] objs, bool isActive)
	{
		for (int i = 0; i < objs.Length; i++) {
			objs [i].SetActive (isActive);
		}
	}

	void SetHeightWidth (int height, int width)
	{
		rtForceButton.sizeDelta = new Vector2 (width, height);
		// Side panels are 2000 square, and the top and bottom panels are as wide as the hole. Each
		// panel is offset by half the hole size, so with width 190 and height 120 the offsets are
		// ±95 on x and ±60 on y. Integer division rounds odd sizes down.
		rtLeft.sizeDelta = rtRight.sizeDelta = new Vector2 (2000, 2000);
		rtTop.sizeDelta = rtBottom.sizeDelta = new Vector2 (width, 2000);
		rtLeft.anchoredPosition = new Vector2 (-width / 2, 0);
		rtRight.anchoredPosition = new Vector2 (width / 2, 0);
		rtTop.anchoredPosition = new Vector2 (0, height / 2);
		rtBottom.anchoredPosition = new Vector2 (0, -height / 2);
	}

	/// <summary>
	/// With a rate of 4 on unscaled time, the pop takes about a quarter second and still runs while
	/// timeScale is 0.
	/// </summary>
	IEnumerator Animation ()
	{
		float i = 0;
		float rate = 4;

		while (i < 1) {
			i += Time.unscaledDeltaTime * rate;
			goMsg.transform.localScale = Vector3.one * curve.Evaluate (i);
			yield return 0;
		}
	}

	public void OnClick ()
	{
		// Hiding comes first, so a callback that calls a Show method reactivates the view instead
		// of being hidden right after. Deactivating the object also stops any running animation.
		HideView ();
		if (onClick != null) {
			onClick ();
		}
	}
}
