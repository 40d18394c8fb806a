/*
 * Turns drag gestures from recognizer components on the same object into racket placement, swipe
 * speed, direction, spin readings and swipe events. OnDrag is the single entry point. It filters
 * each drag through CanDrag and records the touch into shared fields: segment start point and
 * time, the last two positions, and a curve of world points with angles. It resets those fields on
 * gesture start and end. The public getters derive their values from these fields, and
 * GameManager's isSwipeOn flag switches between racket-follow mode and curve-tracking swipe mode
 * throughout.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DragDetector : MonoBehaviour
{
		public GameObject ball;
		public GameObject mainCamera;
		public Transform racket;
		public Transform dummyNet;
		public Transform dummyPos;
		public Transform sourceTar;
		public Transform target;
		/// <summary>
		/// Layers the racket ray in GetRacketPosition can hit; on a miss it falls back to
		/// projecting at the racket's own depth.
		/// </summary>
		public LayerMask mask;
		/// <summary>
		/// Seconds a swipe-mode drag can run before OnDrag fires onUserSwipe mid-drag and restarts
		/// tracking.
		/// </summary>
		public float minTimeForSwipe = 0.5f;

		private DragRecognizer gestureRecognizer;
		private FingerMotionDetector motionDetector;
		private TapRecognizer tapRecognizer;
		private float dragSpeed;
		private Vector2 lastTouchPosition;

		private float startTime;
		private Vector3 startPosition;

		// local Variable For GetDirection 
		private Vector3 prevPosition = Vector3.zero;
		/// <summary>
		/// Zero marks that no segment has started, and CheckDirection then records startPosition
		/// and startTime for a fresh one.
		/// </summary>
		private Vector3 prevDirection = Vector2.zero;
		private Vector3 wordDirection;

		// Local Variable for Spin
		private float prevAngle;
		private float currentAngle;
		/// <summary>
		/// World points of the swipe curve, each more than 0.5 units from the previous one; null
		/// until ResetTouchCurve first runs.
		/// </summary>
		private List<Vector3> list;
		private SpinSide currentSpinSide;
		private SpinSide prevSpinSide;

		// local variable for swipeOff (when Swipe is off)
		public bool isDoubleTap;
		/// <summary>
		/// Last two drag positions in screen pixels; GetDirection, GetSpinSide and GetSpinDepth
		/// read their difference.
		/// </summary>
		private Vector2 tempPrevPos;
		private Vector2 tempCurrentPos;

		public int lastTouchFingers;
		/// <summary>
		/// True while a practice TimeTester coroutine runs; clearing it ends that loop.
		/// </summary>
		private bool isTimingDrag;

		// for time practice mode
		private Vector3 lastTouchPos;
		private Vector3 currentTouchPos;

		// for dragging ball and service
		public event OnUserSwipe onUserSwipe;
		public delegate void OnUserSwipe();


		/// <summary>
		/// All three recognizers must sit on this GameObject; Awake runs before OnEnable, so the
		/// subscriptions there find them.
		/// </summary>
		void Awake ()
		{
				tapRecognizer = transform.GetComponent<TapRecognizer> ();
				gestureRecognizer = transform.GetComponent<DragRecognizer> ();
				motionDetector = transform.GetComponent<FingerMotionDetector> ();
		}

		void OnEnable()
		{
			gestureRecognizer.OnGesture += OnDrag;
			motionDetector.OnFingerMove += OnFingerMove;
			tapRecognizer.OnGesture += OnDoubleTap;
		}

		void OnDisable ()
		{
				gestureRecognizer.OnGesture -= OnDrag;
				motionDetector.OnFingerMove -= OnFingerMove;
				tapRecognizer.OnGesture -= OnDoubleTap;
		}

		void OnDoubleTap(TapGesture gesture)
		{

		}

		void OnTap (TapGesture gesture)
		{
				// Forwards only when a player instance exists and it is the player's turn after
				// service has started.
				if ((TableTennisPlayer.instance) && GameManager.instance.isPlayerTurn && GameManager.instance.isServiceStarted) {
						TableTennisPlayer.instance.OnUserTap ();
				}
		}

		private void SetRacketPos (Vector3 pos)
		{ 
				Vector3 racketPos = GetRacketPosition (pos);

				// if game mode is HTOH, set racket y-axis near ball 
				if (GameManager.instance.matchMode == MatchMode.HTOH) {
						// In head-to-head the racket height follows the ball, held within 4.5 to
						// 6; elsewhere the racket keeps its current height.
						racketPos.y = Mathf.Clamp (TableTennisBall.instance.transform.position.y, 4.5f, 6f);
				} else {
						racketPos.y = racket.position.y;
				}
				
				racket.position = racketPos; 
		}

		private Vector3 GetRacketPosition (Vector3 pos)
		{
				// The ray ignores this z; if the raycast misses, this value stays in pos.z and is
				// the depth used for minZPos and the clamp below.
				pos.z = mainCamera.GetComponent<Camera> ().fieldOfView;
				
				RaycastHit hit;
				
				Ray ray = mainCamera.GetComponent<Camera> ().ScreenPointToRay (pos);
				
				// A hit within 100 units supplies the touched world x and z.
				if (Physics.Raycast (ray, out hit, 100f, mask)) {
						pos.z = hit.point.z;
						pos.x = hit.point.x;
				} else {
						// On a miss only x is projected, at the racket's current screen depth.
						float racketScreenDepth = mainCamera.GetComponent<Camera> ().WorldToScreenPoint (racket.position).z;
						
						pos.x = mainCamera.GetComponent<Camera> ().ScreenToWorldPoint (new Vector3 (pos.x, pos.y, racketScreenDepth)).x;
				}
				
				// minZPos is the world z at the bottom-centre of the screen, and the net's z
				// bounds the other side.
				float minZPos = mainCamera.GetComponent<Camera> ().ScreenToWorldPoint (new Vector3 (Screen.width / 2, 0, pos.z)).z;
				float maxZPos = dummyNet.position.z;
				
				// Clamp ranges by case: a head-to-head AI racket gets 0.5 to 20, the multiplayer
				// back side runs from the net to four times minZPos, and all other cases run from
				// minZPos to -0.5.
				if (racket.GetComponent<TennisPlayers> ().player == Player.AI && GameManager.instance.matchMode == MatchMode.HTOH) {
						pos.z = Mathf.Clamp (pos.z, 0.5f, 20f);
				} else if (GameManager.instance.matchMode == MatchMode.MULTIPLAYER && NetworkPlayers.Instance.PlayerSide == PlayerSide.BACK) {
						pos.z = Mathf.Clamp (pos.z, maxZPos, minZPos * 4f);
				} else {
						pos.z = Mathf.Clamp (pos.z, minZPos, -0.5f);
				}
				
				return new Vector3 (pos.x, 0, pos.z);
		}

		void CheckDirection (Vector3 position)
		{
			// A zero prevDirection starts a new segment; prevPosition is not updated on that call,
			// so the segment's first direction is measured from the previous touch.
			if (Vector3.zero == prevDirection) {
										startPosition = position;
										startTime = Time.time;
										prevDirection = position - prevPosition;
										return;
								} else if (Vector3.Dot (prevDirection, (position - prevPosition)) < 0) {
										prevDirection = Vector3.zero;
								}
								prevPosition = position;
		}

		private void SetRacketRotation (Vector3 touchPos)
		{
				// The left edge gives -10 degrees, the screen centre -90 and the right edge -170.
				float rotZ = Mathf.Lerp (-10, -170, touchPos.x / Screen.width);
				racket.eulerAngles = new Vector3 (racket.eulerAngles.x, racket.eulerAngles.y, rotZ);
		}

		private bool isLeftToTheSourceVect ()
		{
				// True when the target lies on the negative side of dummyPos's right axis.
				Vector3 objectV1 = dummyPos.TransformDirection (Vector3.right);
				Vector3 objectV2 = target.position - dummyPos.position;
				
				if (Vector3.Dot (objectV1, objectV2) < 0) {
						return true;
				}
				
				return false;
		}

		private bool isUpToTheSourceVect ()
		{
				// True when the target is not below dummyPos's up axis; a zero dot counts as up.
				Vector3 objectV1 = dummyPos.TransformDirection (Vector3.up);
				Vector3 objectV2 = target.position - dummyPos.position;
				
				if (Vector3.Dot (objectV1, objectV2) < 0) {
						return false;
				}
				
				return true;
		}

		private void ResetTouchCurve (Vector3 posi)
		{
				// Recentres the pivot and empties the curve so a new arc is measured from this
				// touch.
				SetCenterVect (posi);
				list = new List<Vector3> ();
				prevAngle = currentAngle = 0; 
				prevSpinSide = SpinSide.NONE;
		}

		private void SetCurveDirection ()
		{
				// The first two cases handle wrap-around: 350 to 10 counts as increasing (LEFT),
				// and 10 to 350 as decreasing (RIGTH). Otherwise the sign of the change decides,
				// and no change keeps the current side.
				if (prevAngle > 270 && currentAngle < 90 && prevAngle - currentAngle > 1) {
						currentSpinSide = SpinSide.LEFT;
				} else if (prevAngle < 90 && currentAngle > 270 && currentAngle - prevAngle > 1) {
						currentSpinSide = SpinSide.RIGTH;
				} else if (currentAngle - prevAngle > 0) {
						currentSpinSide = SpinSide.LEFT;
				} else if (currentAngle - prevAngle < 0) {
						currentSpinSide = SpinSide.RIGTH;
				}
		}
		/// <summary>
		/// The pivot sits 50 pixels above the touch, at dummyPos's current screen depth.
		/// </summary>
		private void SetCenterVect (Vector3 position)
		{
				//set dummy pos
				dummyPos.position = GetWordPosition (new Vector3 (position.x, position.y + 50, 0));
				//set dummy target
				sourceTar.position = dummyPos.position;
		}

		private Vector3 GetWordPosition (Vector3 pos)
		{
				//Set Dummy Pos
				float dummyScreenDepth = mainCamera.GetComponent<Camera> ().WorldToScreenPoint (dummyPos.position).z;
				return mainCamera.GetComponent<Camera> ().ScreenToWorldPoint (new Vector3 (pos.x, pos.y, dummyScreenDepth));
		}

		private void SetAngle (Vector3 posi)
		{ 
				// list is null until the first ResetTouchCurve, so no angles are tracked before a
				// swipe-mode start.
				if (list == null) { 
						return;
				}
				target.position = GetWordPosition (posi);
 
				//first find the angle
				//then do the checkup! 
				sourceTar.LookAt (target);
				// Euler x is the pitch of the look direction, which alone does not tell left from
				// right, so the branches below remap the left half.
				currentAngle = sourceTar.eulerAngles.x;

				if (isLeftToTheSourceVect () && !isUpToTheSourceVect ()) {
						// Left and below gives 180 minus the pitch, so 30 becomes 150.
						currentAngle = 90 + (90 - currentAngle);
				} else if (isLeftToTheSourceVect () && isUpToTheSourceVect ()) {
						// Left and above gives 540 minus the pitch, so 330 becomes 210.
						currentAngle = 180 + (360 - currentAngle);
				}
				//set the axis up 
				if (list.Count > 0) {
						
						// check current position 
						Vector3 lastPos = list [list.Count - 1];
						Vector3 wordPos = GetWordPosition (posi);
					// Points closer than 0.5 units are dropped, and the spin side is recomputed
					// only when a point is added.
					if (Vector3.Distance (lastPos, wordPos) > 0.5) {
						list.Add (wordPos);
								SetCurveDirection ();
						
						}
				}else {
						list.Add (GetWordPosition (posi));
				}
		}

		// return the time of current gesture
		public float GetTime ()
		{
				return Time.time - startTime;
		}
		//return the lenghth of current gesture
		public float GetDistance ()
		{
				// Both points are screen positions, so this is the pixel distance from the segment
				// start to the last touch.
				return Vector3.Distance (prevPosition, startPosition);
		}

		//Returns the directional swipe speed
		public float GetSwipeSpeed ()
		{
				float swipeSpeed = 0;
				if (GameManager.instance.isSwipeOn) {
						// Pixels per second divided by 8000 here, or by 2800 below, gives Lerp's
						// t, which Lerp clamps: 4000 px/s gives 5.5 here and 10 below.
						swipeSpeed = Mathf.Lerp (1f, 10f, GetDistance () / GetTime () / 8000);
				} else {
						swipeSpeed = Mathf.Lerp (1f, 10f, GetDistance () / GetTime () / 2800);
				}
				return swipeSpeed;
		}

		//To get normalized direction!
		public Vector3 GetDirection ()
		{
				// With swipe off this is the direction of the last step; with swipe on it runs
				// from the segment start to the latest touch. Screen x and y map to world x and z.
				Vector3 dir = (tempCurrentPos - tempPrevPos).normalized;
				
				if (GameManager.instance.isSwipeOn) {
						dir = (tempCurrentPos - new Vector2 (startPosition.x, startPosition.y)).normalized;
				}
				
				return new Vector3 (dir.x, 0, dir.y);
		}
		//To Reset
		public void Reset (bool force = false)
		{
				// Holding the A key, or passing force, reinitialises the game configuration.
				if (Input.GetKey (KeyCode.A) || force) {
						GameManager.instance.InitConfig ();
				}
		}
		//To Check the Spin Side LEFT RIGH
		public SpinSide GetSpinSide ()
		{
				if (!GameManager.instance.isSwipeOn) {
						// A leftward last step gives LEFT; a rightward step or no horizontal
						// change gives RIGTH.
						if ((tempPrevPos - tempCurrentPos).x > 0) {
								return SpinSide.LEFT;
						} else {
								return SpinSide.RIGTH;
						}
				}
				return currentSpinSide;
		}
		//Calculate the spin Deepness
		public float GetSpinDepth ()
		{
				float val = 0.0f;
				if (GameManager.instance.isSwipeOn) {
						if (list == null || list.Count < 1) {
								return 0f;
						}
						
						Vector3 startPos = list [0];
						Vector3 endPos = list [list.Count - 1];
						Vector3 centralPos = Vector3.Lerp (startPos, endPos, 0.5f);
						
						val = Vector3.Distance (centralPos, list [list.Count / 2]);
						if (val <= 2f && !GameManager.instance.isSwipeOn) { 
								val = 0; 	
						}
						if (GameManager.instance.isSwipeOn) {
								val = val * 1.25f;
						} else {
								val = val * 1.25f * GetSwipeSpeed () / 5;
						}
						val = 0;
				} else {
						Vector2 dir = (tempPrevPos - tempCurrentPos).normalized;
						// Only a near-horizontal step scores depth: speed/8 lerps from 6 to 10, so
						// speed 2 gives 7 and speed 4 gives 8, and the clamp caps the result at 8.
						if (Mathf.Abs (dir.x) > 0.8f && Mathf.Abs (dir.y) <= 0.1) {
								val = Mathf.Lerp (6f, 10, GetSwipeSpeed () / 8f);
						}
				}
				return Mathf.Clamp (val, 0f, 8f);	
		}

		private void SetPositions (Vector2 pos)
		{
				// In swipe mode a repeated position is ignored so the last real step survives;
				// otherwise every call shifts, and a repeat leaves a zero step.
				if (tempCurrentPos != pos && GameManager.instance.isSwipeOn) {
						tempPrevPos = tempCurrentPos;
						tempCurrentPos = pos;
				} else if (!GameManager.instance.isSwipeOn) {
						tempPrevPos = tempCurrentPos;
						tempCurrentPos = pos;
				}
		}

		private void ResetTouch (Vector3 pos)
		{
				// Clearing prevDirection makes the next CheckDirection begin a new segment.
				prevDirection = Vector3.zero;
				prevPosition = pos;
				startTime = Time.time;
				startPosition = pos;
				if (GameManager.instance.isSwipeOn) {
						ResetTouchCurve (pos);
				}
		}

		void OnFingerMove (FingerMotionEvent e)
		{
				
		}

		private void OnDrag (DragGesture gesture)
		{
				// Drags outside the player's half of the screen, after game over or while paused
				// are ignored.
				if (!CanDrag (gesture.Position) || Time.timeScale == 0) {
						return;
				}

				SetPositions (gesture.Position);
				
				lastTouchFingers = gesture.Fingers.Count;
				
				// With swipe off the racket follows the finger in every phase.
				if (!GameManager.instance.isSwipeOn) {
						SetRacketPos (gesture.Position);
				}
				
				// calculate time
				if (gesture.Phase == ContinuousGesturePhase.Started) {
						startPosition = gesture.Position;
						ResetTouch (gesture.Position);
						// Practice timing runs until drag practice is over; after that each drag
						// start is reported to the practice manager.
						if (GameManager.instance.matchMode == MatchMode.PRACTICE) {
							if (!PracticeModeManager.instance.isDragPracticeOver) {
											StartCoroutine (TimeTester ());
									} else {
											PracticeModeManager.instance.DragStart ();
									}
						} else if (GameManager.instance.matchMode == MatchMode.CAREER || GameManager.instance.matchMode == MatchMode.QUICKPLAY) {
								if (GameManager.instance.isServiceStarted && PracticeModeManager.instance.serviceAnimation.activeSelf) {
										TableTennisPlayer.instance.StopWaitInstruction ();
								}
						}

						currentTouchPos = lastTouchPos = startPosition;
				}else if (GameManager.instance.isSwipeOn && gesture.Phase == ContinuousGesturePhase.Ended && !GameManager.instance.isGameOver) {
						// Handlers run before ResetTouch, so getters read synchronously still see
						// the finished swipe.
						onUserSwipe ();
						ResetTouch (gesture.Position);
						// A practice drag's TimeTester ends here too.
						isTimingDrag = false;
				} else if (gesture.Phase == ContinuousGesturePhase.Ended && GameManager.instance.matchMode == MatchMode.PRACTICE) {
						// Clearing isTimingDrag ends the TimeTester loop.
						isTimingDrag = false;
				} else {
						if (GameManager.instance.isSwipeOn && !GameManager.instance.isGameOver) {
						// Saving the old side and angle lets SetCurveDirection compare against
						// them; a change of side restarts the curve at this touch.
						prevSpinSide = currentSpinSide;
						prevAngle = currentAngle;
						SetAngle (gesture.Position);
						if (prevSpinSide != currentSpinSide) {
							ResetTouchCurve (gesture.Position);
						}

						// A swipe held past minTimeForSwipe fires mid-drag and restarts tracking.
						if (Time.time - startTime > minTimeForSwipe) {
							onUserSwipe ();
							ResetTouch (gesture.Position);
						}
					}
					// Runs in both modes, so GetDistance and GetTime follow the current segment.
					CheckDirection (gesture.Position);
					currentTouchPos = gesture.Position;
				}
				
		}

		private bool CanDrag (Vector3 pos)
		{
				bool canDrag = true;
				
				if (GameManager.instance.isGameOver) {
						canDrag = false;
				} else {
						if (GameManager.instance.matchMode == MatchMode.QUICKPLAY) {
								canDrag = true;
						} else if (GameManager.instance.matchMode == MatchMode.HTOH) {
								
								canDrag = false;
								
								// Head-to-head splits the screen: the front player drags on the
								// left half and the back player on the right.
								if (racket.GetComponent<TableTennisHToHPlayer> ().playerSide == PlayerSide.FRONT && pos.x < Screen.width / 2) {
										canDrag = true;
								}
								
								if (racket.GetComponent<TableTennisHToHPlayer> ().playerSide == PlayerSide.BACK && pos.x > Screen.width / 2) {
										canDrag = true;
								}
						}
				}
				return canDrag;
		}


	// for time practice mode only
	IEnumerator TimeTester()
		{
			float time = 0f;
			isTimingDrag = true;
			int counter = 0;
			PracticeModeManager.instance.batRoamingAnimation.SetActive (false);
			while (true) {
				time += Time.deltaTime;
				// Counts each 300-pixel step away from the last counted point, so a straight
				// 700-pixel drag counts 2.
				if (Vector3.Distance (lastTouchPos, currentTouchPos)>300) { counter++;lastTouchPos = currentTouchPos; }
				if (!isTimingDrag)	break;
				yield return 0;
				}
				// Reports the total seconds and the step count once the drag ends.
				PracticeModeManager.instance.OnDragOver (time, counter);
		}
	
}
