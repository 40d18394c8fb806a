/*
 * Asks Unity to render at 60 frames per second when this object starts.
 */
using UnityEngine;

public class Set60Fps : MonoBehaviour
{
	void Start ()
	{
		// This is a global setting, so it affects the whole application.
		Application.targetFrameRate = 60;
	}
}
