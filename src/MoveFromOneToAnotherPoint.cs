using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Slides me between two saved local positions along movementCurve, once or repeating, with events
/// before and after each pass.
/// </summary>
public class MoveFromOneToAnotherPoint : MonoBehaviour
{
	#region Headers

	[Header ("References")]
	public Transform me;

	[Header ("Configs")]
	[Space (8)]
	public AnimationCurve movementCurve;
	[Space (4)]
	public bool useLoop;
	public bool enableOnStart;
	[Space (4)]
	public Vector3 startPosition;
	public Vector3 endPosition;
	[Space (4)]
	public UnityEvent beforeAnimation;
	public UnityEvent afterAnimation;
	[Space (4)]
	public float timeToComplete = 1f;
	public float waitTime = .5f;

	#endregion

	#region Enable/Disable

	//Called whenever the script/gameObject is enable
	private void OnEnable ()
	{
		// This runs on every enable, not just the first, so re-enabling restarts the animation.
		if (enableOnStart)
		{
			Move (); //start the animation once the script gets enable
		}
	}

	//called whnever the script/gameObject is disable
	private void OnDisable ()
	{
		// A pass cut short here leaves me where it stopped and never fires afterAnimation.
		StopAllCoroutines (); //stop the exeution of animation if it was previously started
	}

	#endregion

	#region Move transform

	//call it to start animation
	public void Move ()
	{
		// Only one pass runs at a time, and calling Move again restarts it from startPosition.
		StopAllCoroutines (); //stop if any previous animation
		StartCoroutine (MoveTransform ()); //start the animation
	}

	//use to save the current transform pos as the start transform pos
	[ContextMenu ("Save Pos As Start")]
	void TakePosAsStart ()
	{
		// This saves this object's position, while the animation moves me, which may be a
		// different transform.
		startPosition = transform.localPosition;
	}

	//use to save the current transform pos as the end transform pos
	[ContextMenu ("Save Pos As End")]
	void TakePosAsEnd ()
	{
		endPosition = transform.localPosition;
	}
	
	//code for animation
	IEnumerator MoveTransform ()
	{
		float tempCurveValue = 0.0f; //for storing interpolation time
		// For example, timeToComplete 2 gives rate 0.5, so a pass takes about 120 frames at 60
		// fps.
		var rate = 1.0f / timeToComplete; //calculate the speed of animation

		if (useLoop)
		{
			while (true)
			{
				//code to call before loop
				if (beforeAnimation != null)
				{
					beforeAnimation.Invoke ();
				}

				// Each repeat snaps back to the start rather than moving back and forth.
				me.localPosition = startPosition; //set the inital pos
				while (tempCurveValue < 1.0f) //start the loop
				{
					// Unscaled time keeps this moving while Time.timeScale is 0. The last step can
					// overshoot 1.
					tempCurveValue += rate * Time.unscaledDeltaTime; //modify the time
					me.localPosition = Vector3.Lerp (startPosition, endPosition, movementCurve.Evaluate (tempCurveValue)); //set the interpolated transform value

					yield return 0; //wait until the next frame
				}
				// Without this reset, the next repeat would skip the inner loop.
				tempCurveValue = 0.0f; //reset the time once the loop is completed

				//function to call after loop is done
				if (afterAnimation != null)
				{
					afterAnimation.Invoke ();
				}

				//wait for sometime before starting the loop again
				yield return new WaitForSecondsRealtime (waitTime);
			}
		}

		else
		{
			//function to call before the loop
			if (beforeAnimation != null)
			{
				beforeAnimation.Invoke ();
			}

			while (tempCurveValue < 1.0f) //start the loop
			{
				tempCurveValue += rate * Time.unscaledDeltaTime; //change the time
				me.localPosition = Vector3.Lerp (startPosition, endPosition, movementCurve.Evaluate (tempCurveValue)); //set the interpolated transform value

				yield return 0; //wait untill next frame
			}

			//function to call after the loop is over
			if (afterAnimation != null)
			{
				afterAnimation.Invoke ();
			}
		}
	}

	#endregion
}
