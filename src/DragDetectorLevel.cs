/*
 * Turns drag gestures from recognizer components on the same object into racket movement and shot
 * parameters. Outside swipe mode, each drag frame moves the racket to the ground point under the
 * finger. In swipe mode, the drag is recorded as a stroke and its turning direction is tracked.
 * onUserSwipe then fires when the drag ends, or when a held stroke runs past minTimeForSwipe.
 * GetSwipeSpeed, GetDirection, GetSpinSide and GetSpinDepth read the stroke state left by OnDrag.
 * Handlers should read them inside onUserSwipe, because ResetTouch clears the stroke right after
 * the event.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragDetectorLevel : MonoBehaviour
{
	public delegate void OnUserSwipe();
	/// <summary>
	/// Raised without a null check, so a listener must be attached before a swipe can end or time
	/// out.
	/// </summary>
	public event DragDetectorLevel.OnUserSwipe onUserSwipe;
    public GameObject ball;
    public GameObject mainCamera;
    public Transform racket;
    public Transform dummyNet;
    public Transform dummyPos;
    public Transform sourceTar;
    public Transform target;

    public LayerMask mask;

    private Vector3 prevPosition = Vector3.zero;

    private Vector3 prevDirection = Vector2.zero;

    private DragRecognizer gestureRecognizer;

    private FingerMotionDetector motionDetector;

    private TapRecognizer tapRecognizer;

    private float dragSpeed;

    private Vector2 lastTouchPosition;

    private float startTime;

    private Vector3 startPosition;

    private Vector3 wordDirection;

    private float prevAngle;

    private float currentAngle;

    private List<Vector3> list;

    private SpinSide currentSpinSide;

    private SpinSide prevSpinSide;


    public bool isDoubleTap;


    private Vector2 tempPrevPos;
    private Vector2 tempCurrentPos;

    /// <summary>
    /// TapRecognizer, DragRecognizer and FingerMotionDetector must sit on this GameObject; OnEnable
    /// subscribes to all three and throws if one is missing.
    /// </summary>
    private void Awake()
    {
        tapRecognizer = transform.GetComponent<TapRecognizer>();
        gestureRecognizer = transform.GetComponent<DragRecognizer>();
        motionDetector = transform.GetComponent<FingerMotionDetector>();
    }

    private void OnEnable()
    {
        gestureRecognizer.OnGesture += OnDrag;
        motionDetector.OnFingerMove += OnFingerMove;
        tapRecognizer.OnGesture += OnDoubleTap;
    }

    private void OnDisable()
    {
        gestureRecognizer.OnGesture -= OnDrag;
        motionDetector.OnFingerMove -= OnFingerMove;
        tapRecognizer.OnGesture -= OnDoubleTap;
    }

    private void OnDoubleTap(TapGesture gesture)
    {

    }

    /// <summary>
    /// Only x and z follow the finger; the racket keeps its current height.
    /// </summary>
    private void SetRacketPos(Vector3 pos)
    {
        Vector3 racketPos = GetRacketPosition(pos);
        racketPos.y = racket.position.y;
        racket.position = racketPos;
    }

    public float minTimeForSwipe = 0.5f;

    Vector3 currentTouchPos, lastTouchPos;
    public int lastTouchFingers;

    /// <summary>
    /// Casts a ray from the screen point against mask, up to 100 units. On a hit, the hit's x and z
    /// are used. Otherwise x comes from unprojecting at the racket's depth, and z keeps the
    /// field-of-view value. z is then clamped between the world z at the screen's bottom centre and
    /// -0.5, and y is returned as 0.
    /// </summary>
    private Vector3 GetRacketPosition(Vector2 pos)
    {
        Vector3 v = pos;
        v.z = mainCamera.GetComponent<Camera>().fieldOfView;
        Ray ray = mainCamera.GetComponent<Camera>().ScreenPointToRay(v);

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 100, mask))
        {
            v.z = hit.point.z;
            v.x = hit.point.x;
        }
        else
        {
            float distance = mainCamera.GetComponent<Camera>().WorldToScreenPoint(racket.position).z;
            v.x = mainCamera.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(v.x, v.y, distance)).x;
        }
        float min = mainCamera.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width / 2, 0, v.z)).z;
        v.z = Mathf.Clamp(v.z, min, -0.5f);
        return new Vector3(v.x, 0, v.z);
    }

    /// <summary>
    /// When prevDirection is zero, after ResetTouch or a reversal, this call restarts the stroke.
    /// startPosition and startTime restart, and the new direction is measured from prevPosition,
    /// which is not updated on that call. Otherwise, a negative dot product between the stored
    /// direction and the latest step means the finger reversed, which zeroes the direction so the
    /// next call restarts the stroke.
    /// </summary>
    private void CheckDirection(Vector3 position)
    {
        if (Vector3.zero == prevDirection)
        {
            startPosition = position;
            startTime = Time.time;
            prevDirection = position - prevPosition;

            return;
        }

        if (Vector3.Dot(prevDirection, (position - prevPosition)) < 0)
        {
            prevDirection = Vector3.zero;
        }

        prevPosition = position;
    }

    /// <summary>
    /// Maps screen x to a roll angle: the left edge gives -10, the middle -90 and the right edge
    /// -170.
    /// </summary>
    private void SetRacketRotation(Vector3 touchPos)
    {
        float z = Mathf.Lerp(-10, -170, touchPos.x / Screen.width);

        racket.eulerAngles = new Vector3(racket.eulerAngles.x, racket.eulerAngles.y, z);
    }

    /// <summary>
    /// True when the target lies on the negative side of dummyPos's right axis.
    /// </summary>
    private bool isLeftToTheSourceVect()
    {
        Vector3 right = dummyPos.TransformDirection(Vector3.right);
        Vector3 toOther = target.position - dummyPos.position;

        if (Vector3.Dot(right, toOther) < 0)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// True when the target is on or above dummyPos's up axis; a dot product of exactly 0 counts as
    /// up.
    /// </summary>
    private bool isUpToTheSourceVect()
    {
        Vector3 up = dummyPos.TransformDirection(Vector3.up);
        Vector3 toOther = target.position - dummyPos.position;

        if (Vector3.Dot(up, toOther) < 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Starts a new curve: the pivot goes 50 pixels above the touch, the point list empties, and
    /// angles and the previous spin side reset.
    /// </summary>
    void ResetTouchCurve(Vector3 posi)
    {
        SetCenterVect(posi);
        list = new List<Vector3>();
        prevAngle = currentAngle = 0;
        prevSpinSide = SpinSide.NONE;
    }

    /// <summary>
    /// Classifies the turn from prevAngle to currentAngle on a 0–360 circle. The first two cases
    /// handle the wrap: 350 to 10 passes through 360, counts as an increase and gives LEFT, while
    /// 10 to 350 gives RIGTH. Otherwise an increase is LEFT and a decrease RIGTH. Equal angles
    /// leave currentSpinSide unchanged.
    /// </summary>
    private void SetCurveDirection()
    {
        if (prevAngle > 270 && currentAngle < 90 && prevAngle - currentAngle > 1)
        {
            currentSpinSide = SpinSide.LEFT;
        }
        else if (prevAngle < 90 && currentAngle > 270 && currentAngle - prevAngle > 1)
        {
            currentSpinSide = SpinSide.RIGTH;
        }
        else if (currentAngle - prevAngle > 0)
        {
            currentSpinSide = SpinSide.LEFT;
        }
        else if (currentAngle - prevAngle < 0)
        {
            currentSpinSide = SpinSide.RIGTH;
        }
    }

    private void SetCenterVect(Vector3 position)
    {
        dummyPos.position = GetWordPosition(new Vector3(position.x, position.y + 50, 0));
        sourceTar.position = dummyPos.position;
    }

    /// <summary>
    /// Unprojects a screen point at dummyPos's camera depth, so all stroke points lie at one depth
    /// from the camera.
    /// </summary>
    private Vector3 GetWordPosition(Vector3 pos)
    {
        float distance = mainCamera.GetComponent<Camera>().WorldToScreenPoint(dummyPos.position).z;
        return mainCamera.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(pos.x, pos.y, distance));
    }

    /// <summary>
    /// sourceTar looks at the touch's world point, and its x Euler angle is remapped by quadrant so
    /// the angle runs over 0–360. For example, left of and below the pivot, 30 becomes 150. A point
    /// is added only when it is more than 0.5 world units from the last one, and only then is the
    /// spin side re-evaluated.
    /// </summary>
    private void SetAngle(Vector3 posi)
    {
        // list stays null until the first ResetTouchCurve, which runs only in swipe mode.
        if (list == null)
        {
            return;
        }

        target.position = GetWordPosition(posi);
        sourceTar.LookAt(target);
        currentAngle = sourceTar.eulerAngles.x;

        if (isLeftToTheSourceVect() && !isUpToTheSourceVect())
        {
            currentAngle = 90 + (90 - currentAngle);
        }
        else if (isLeftToTheSourceVect() && isUpToTheSourceVect())
        {
            currentAngle = 180 + (360 - currentAngle);
        }

        if (list.Count > 0)
        {
            Vector3 lastPosition = list[list.Count - 1];
            Vector3 currentPosition = GetWordPosition(posi);
            if (Vector3.Distance(lastPosition, currentPosition) > 0.5f)
            {
                list.Add(currentPosition);
                SetCurveDirection();
            }
        }
        else
        {
            list.Add(GetWordPosition(posi));
        }

    }

    public float GetTime()
    {
        return Time.time - startTime;
    }

    public float GetDistance()
    {
        return Vector3.Distance(prevPosition, startPosition);
    }

    /// <summary>
    /// Distance over time, divided by 8000 in swipe mode or 2800 otherwise, is the factor for a
    /// clamped lerp from 1 to 10. For example, 2000 pixels in 0.5 s in swipe mode gives 4000/8000 =
    /// 0.5, so the speed is 5.5.
    /// </summary>
    public float GetSwipeSpeed()
    {
        float speed = 0;
        if (GameManager.instance.isSwipeOn)
        {
            speed = Mathf.Lerp(1, 10, GetDistance() / GetTime() / (8000));
        }
        else
        {
            speed = Mathf.Lerp(1, 10, GetDistance() / GetTime() / (2800));
        }
        return speed;
    }

    /// <summary>
    /// Screen direction laid onto the ground, with screen y becoming z. In swipe mode it runs from
    /// the stroke start to the latest point; otherwise it is the last step.
    /// </summary>
    public Vector3 GetDirection()
    {
        Vector2 dir = (tempCurrentPos - tempPrevPos).normalized;
        if (GameManager.instance.isSwipeOn)
        {
            dir = (tempCurrentPos - new Vector2(startPosition.x, startPosition.y)).normalized;
        }
        
        return new Vector3(dir.x, 0, dir.y);
    }

    /// <summary>
    /// Outside swipe mode the side comes from the last step alone: a move to the left gives LEFT,
    /// and anything else, including no movement, gives RIGTH.
    /// </summary>
    public SpinSide GetSpinSide()
    {
        if (GameManager.instance.isSwipeOn)
        {
            return currentSpinSide;
        }
        else
        {
            if ((tempPrevPos - tempCurrentPos).x > 0)
            {
                return SpinSide.LEFT;
            }
            else
            {
                return SpinSide.RIGTH;
            }
        }
    }

    public float GetSpinDepth()
    {
        float depth = 0;
        if (GameManager.instance.isSwipeOn)
        {
            if (list == null || list.Count < 1)
            {
                return 0;
            }

            Vector3 first = list[0];
            Vector3 last = list[list.Count - 1];
            Vector3 mid = Vector3.Lerp(first, last, 0.5f);

            depth = Vector3.Distance(mid, list[list.Count / 2]);
            if (depth <= 2 && !GameManager.instance.isSwipeOn)
            {
                depth = 0;
            }
            
            if (GameManager.instance.isSwipeOn)
            {
                depth *= 1.25f;
            }
            else
            {
                depth = depth * 1.25f * GetSwipeSpeed() / 5;
            }
            
            depth = 0;
        }
        else
        {
            // Depth is given only for a nearly horizontal last step, with |x| > 0.8 and |y| ≤ 0.1
            // of the unit direction. It lerps from 6 to 10 by speed/8 and is then capped at 8. For
            // example, speed 1 gives 6.5, and speed 4 or more gives 8.
            Vector2 dir = (tempPrevPos - tempCurrentPos).normalized;
            if (Mathf.Abs(dir.x) > 0.8f && Mathf.Abs(dir.y) <= 0.1f)
            {
                depth = Mathf.Lerp(6, 10, GetSwipeSpeed() / 8);
            }
        }
        return Mathf.Clamp(depth, 0, 8);
    }

    /// <summary>
    /// Shifts the last two touch points. In swipe mode a repeated position is skipped so the pair
    /// keeps the last real movement; otherwise it shifts every call.
    /// </summary>
    private void SetPositions(Vector2 pos)
    {
        if (tempCurrentPos != pos && GameManager.instance.isSwipeOn)
        {
            tempPrevPos = tempCurrentPos;
            tempCurrentPos = pos;
        }
        else if (!GameManager.instance.isSwipeOn)
        {
            tempPrevPos = tempCurrentPos;
            tempCurrentPos = pos;
        }
    }

    /// <summary>
    /// Clearing the direction makes the next CheckDirection restart timing from here.
    /// </summary>
    void ResetTouch(Vector3 pos)
    {
        prevDirection = Vector3.zero;
        prevPosition = pos;
        startTime = Time.time;
        startPosition = pos;
        if (GameManager.instance.isSwipeOn)
        {
            ResetTouchCurve(pos);
        }
    }

    private void OnFingerMove(FingerMotionEvent e)
    {
    }

    /// <summary>
    /// Started begins a stroke. Ended in swipe mode fires the swipe and then resets. Other phases
    /// in swipe mode track the curve, restart it when the spin side flips, and fire repeated swipes
    /// for long holds. Direction tracking then updates in both modes.
    /// </summary>
    private void OnDrag(DragGesture gesture)
    {
        // Drags are ignored while the level is over or while timeScale is 0.
        if (!CanDrag((Vector3)gesture.Position) || Time.timeScale == 0)
        {
            return;
        }

        SetPositions(gesture.Position);
        lastTouchFingers = gesture.Fingers.Count;

        // Outside swipe mode the racket follows the finger in every phase, including start and
        // end.
        if (!GameManager.instance.isSwipeOn)
        {
            SetRacketPos(gesture.Position);
        }

        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            startPosition = gesture.Position;
            ResetTouch(gesture.Position);
            currentTouchPos = lastTouchPos = startPosition;

        }
        else if (GameManager.instance.isSwipeOn && gesture.Phase == ContinuousGesturePhase.Ended && !LevelManager.Instance.isLevelOver)
        {
            onUserSwipe();
            ResetTouch(gesture.Position);
        }
        else
        {
            if (GameManager.instance.isSwipeOn && !LevelManager.Instance.isLevelOver)
            {
                prevSpinSide = currentSpinSide;
                prevAngle = currentAngle;
                SetAngle(gesture.Position);

                if (prevSpinSide != currentSpinSide)
                {
                    ResetTouchCurve(gesture.Position);
                }

                // A swipe that is still held fires a shot every minTimeForSwipe seconds and then
                // starts a fresh stroke.
                if (Time.time - startTime > minTimeForSwipe)
                {
                    onUserSwipe();
                    ResetTouch(gesture.Position);
                }
            }

            CheckDirection(gesture.Position);
            currentTouchPos = gesture.Position;
        }
    }

    /// <summary>
    /// The position is not used; only the level-over flag decides.
    /// </summary>
    bool CanDrag(Vector3 pos)
    {
        bool canDrag = true;
        if (LevelManager.Instance.isLevelOver)
        {
            canDrag = false;
        }
        return canDrag;
    }
}
