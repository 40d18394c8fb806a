using UnityEngine;
using System.Collections;

public class DoubleTapAnimation : MonoBehaviour {

	public Animation animation1;

	void OnEnable(){
		StartCoroutine (Play (animation1, "DoubleTapAnim", false, null));
	}

	/// <summary> 
	///  <para>there is a flag here which will dictate the animation to play frame by frame or use time.scale  </para>
	/// </summary>
	/// <param name="animation">Animation.</param>
	/// <param name="clipName">Clip name.</param>
	/// <param name="useTimeScale">If set to <c>true</c> use time scale.</param>
	IEnumerator Play(Animation animation, string clipName, bool useTimeScale, System.Action onComplete)
	{
		// With false, the clip is stepped by real time and sampled by hand, so it still plays
		// while Time.timeScale is 0.
		if(!useTimeScale)
		{
			AnimationState _currState = animation [clipName];
			bool isPlaying = true;
			float _startTime = 0f;
			float _progressTime = 0f; 
			float _timeAtLastFrame = 0f;
			float _timeAtCurrentFrame = 0f;
			float deltaTime = 0f;
			
			animation.Play (clipName);
			// Seeding the last-frame time here keeps the first step's delta near zero.
			_timeAtLastFrame = Time.realtimeSinceStartup;
			while (isPlaying)
			{
				_timeAtCurrentFrame = Time.realtimeSinceStartup;
				deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
				_timeAtLastFrame = _timeAtCurrentFrame;
				
				_progressTime += deltaTime;
				// For example, 1.5 s into a 2 s clip gives normalizedTime 0.75.
				_currState.normalizedTime = _progressTime / _currState.length;
				
				
				animation.Sample();
				if (_progressTime >= _currState.length)
				{
					// A looping clip restarts at zero and never leaves the loop, so onComplete
					// runs only for non-looping clips.
					if (_currState.wrapMode!=WrapMode.Loop)
					{
						isPlaying = false;
					}
					else
					{
						_progressTime = 0.0f;
					}
				}
				yield return new WaitForEndOfFrame();
			}
			yield return null;
			if(onComplete!=null){onComplete();}
		}else
		{
			// This branch only starts the clip and never calls onComplete.
			animation.Play(clipName);
		}
	}
}
