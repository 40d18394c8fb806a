// Stands in for the FingerGestures library's recognizer components (DragRecognizer, TapRecognizer,
// FingerMotionDetector). There is no touch input here: the host (or a test) delivers each drag step
// with DragRecognizer.Deliver(...), and the component raises its event as the library would. A
// component that is not active and enabled ignores the gesture (Deliver answers false). Taps and
// finger moves are never delivered.
using System;
using UnityEngine;

public class DragRecognizer : MonoBehaviour
{
    /// <summary>Raised for each step of a drag (Started, Updated..., Ended).</summary>
    public event Action<DragGesture> OnGesture;

    /// <summary>Delivers one step of a drag and raises OnGesture.</summary>
    public bool Deliver(ContinuousGesturePhase phase, Vector2 position, int fingerCount = 1)
    {
        if (!isActiveAndEnabled) return false;
        if (OnGesture != null) OnGesture(new DragGesture(phase, position, fingerCount));
        return true;
    }
}

public class TapRecognizer : MonoBehaviour
{
    public event Action<TapGesture> OnGesture;
}

public class FingerMotionDetector : MonoBehaviour
{
    public event Action<FingerMotionEvent> OnFingerMove;
}
