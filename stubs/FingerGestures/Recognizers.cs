// Stands in for the FingerGestures library's recognizer components (DragRecognizer, TapRecognizer,
// FingerMotionDetector). There is no touch input here: the host (or a test) delivers each gesture
// with Deliver(...), and the component raises its event as the library would. A component that is
// not active and enabled ignores the gesture (Deliver answers false).
using System;
using UnityEngine;

public class DragRecognizer : MonoBehaviour
{
    /// <summary>Raised for each step of a drag (Started, Updated..., Ended).</summary>
    public event Action<DragGesture> OnGesture;

    private bool dragging;
    private Vector2 startPosition, lastPosition;
    private float startTime;

    /// <summary>
    /// Delivers one step of a drag: fills StartPosition, DeltaMove, TotalMove and ElapsedTime from
    /// the drag so far (a step with no drag in progress starts one), then raises OnGesture.
    /// </summary>
    public bool Deliver(DragGesture gesture)
    {
        if (gesture == null) throw new ArgumentNullException("gesture");
        if (!isActiveAndEnabled) return false;
        if (gesture.Phase == ContinuousGesturePhase.Started || !dragging)
        {
            dragging = true;
            startPosition = lastPosition = gesture.Position;
            startTime = Time.time;
        }
        gesture.StartPosition = startPosition;
        gesture.DeltaMove = gesture.Position - lastPosition;
        gesture.TotalMove = gesture.Position - startPosition;
        gesture.ElapsedTime = Time.time - startTime;
        lastPosition = gesture.Position;
        if (gesture.Phase == ContinuousGesturePhase.Ended) dragging = false;
        if (OnGesture != null) OnGesture(gesture);
        return true;
    }

    public bool Deliver(ContinuousGesturePhase phase, Vector2 position, int fingerCount = 1)
    {
        return Deliver(new DragGesture(phase, position, fingerCount));
    }
}

public class TapRecognizer : MonoBehaviour
{
    public event Action<TapGesture> OnGesture;

    /// <summary>Delivers a tap and raises OnGesture.</summary>
    public bool Deliver(TapGesture gesture)
    {
        if (gesture == null) throw new ArgumentNullException("gesture");
        if (!isActiveAndEnabled) return false;
        if (OnGesture != null) OnGesture(gesture);
        return true;
    }

    public bool Deliver(Vector2 position, int taps = 1)
    {
        return Deliver(new TapGesture(position, taps));
    }
}

public class FingerMotionDetector : MonoBehaviour
{
    public event Action<FingerMotionEvent> OnFingerMove;

    /// <summary>Delivers a finger move and raises OnFingerMove.</summary>
    public bool Deliver(FingerMotionEvent e)
    {
        if (e == null) throw new ArgumentNullException("e");
        if (!isActiveAndEnabled) return false;
        if (OnFingerMove != null) OnFingerMove(e);
        return true;
    }

    public bool Deliver(Vector2 position, int fingerIndex = 0)
    {
        return Deliver(new FingerMotionEvent(position, fingerIndex));
    }
}
