/*
 * Spins the object about the up axis from 0 to 180 degrees along the curve after a delay, then
 * repeats; each restart is stored in anim so that OnDisable stops the live one.
 */
using UnityEngine;
using System.Collections;

public class FlipAnimation : MonoBehaviour
{
	public float	animationTime;
	public float	delay;
	public AnimationCurve	curve;
	
	Coroutine		anim;
	
	void OnEnable()
	{
		anim	= StartCoroutine(Flip());
	}
	
	void OnDisable()
	{
		StopCoroutine(anim);	
	}
	
	IEnumerator Flip()
	{
		var i		= 0.0f;
		var rate	= 1 / animationTime;
		yield return new WaitForSeconds(delay);
		while(i < 1)
		{
			i				+= Time.deltaTime * rate;
			
			transform.eulerAngles	= Vector3.up * (180 * curve.Evaluate(i));
			yield return 0;
		}
		
		anim	= StartCoroutine(Flip());
	}
}
