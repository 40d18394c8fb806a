/*
 * Bobs the object's local y above a base height of 60 in repeating half-sine arches, driven by a
 * coroutine started on every enable.
 */
using UnityEngine;
using System.Collections;

public class Bounce : MonoBehaviour {

	public bool isBouncing ;
	public float bounceSpeed=1f;
	public float bounceAmount=2f;
	// Use this for initialization

	void OnEnable() {
		isBouncing=true;
		StartCoroutine(StartBouncing());
	}

	IEnumerator StartBouncing() {
		while(isBouncing) {
			float t=0;
			while(t<1) {
				t+=(Time.deltaTime*bounceSpeed);
				transform.localPosition=new Vector3(transform.localPosition.x,60+Bouncing(t)*bounceAmount,
				                                    transform.localPosition.z);
				yield return 0;
			}
		}
	}
	/// <summary>
	/// The clamp keeps each arch at or above zero, and t=0.5 gives the peak height of
	/// 60+bounceAmount.
	/// </summary>
	float Bouncing(float time) {
		return Mathf.Sin(Mathf.Clamp01(time)*Mathf.PI);
	}
}
