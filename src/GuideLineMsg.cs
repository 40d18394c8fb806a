/*
 * Asset holding tutorial message texts, which guide lines read through LevelGuider's msgs.
 */
using UnityEngine;

public class GuideLineMsg : ScriptableObject
{
	public string welcomeMsg, playLevel1, moveBat, moveBatFeedback, moveBatProperly, moveBatAgain, moveBatAgainFeedback, serveBall, tutorialComplete, fastShot, fastShotTip, fastShotTipShown,
		boostDoublePoint, boostDoubleTime, constraintTime, constraintRally, replayLevel;
}
