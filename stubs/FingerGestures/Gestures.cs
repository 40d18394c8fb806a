// Stands in for the FingerGestures library's gesture objects (Gesture, ContinuousGesture, DragGesture,
// TapGesture, ContinuousGesturePhase, FingerMotionEvent, FingerGestures.Finger / FingerList): plain
// data the host fills and delivers through a recognizer or detector (see Recognizers.cs).
using System.Collections.Generic;
using UnityEngine;

public static class FingerGestures
{
    /// <summary>One finger on the screen.</summary>
    public class Finger
    {
        public int Index { get; set; }
        public Vector2 Position { get; set; }

        public Finger(int index, Vector2 position)
        {
            Index = index;
            Position = position;
        }
    }

    public class FingerList : List<Finger>
    {
        public FingerList() { }

        /// <summary>count fingers (indices 0..count-1), all at position.</summary>
        public FingerList(int count, Vector2 position)
        {
            for (int i = 0; i < count; i++) Add(new Finger(i, position));
        }
    }
}

public enum ContinuousGesturePhase { None, Started, Updated, Ended }

public abstract class Gesture
{
    /// <summary>Screen position of the gesture (the fingers' centre), in pixels.</summary>
    public Vector2 Position { get; set; }
    public Vector2 StartPosition { get; set; }
    /// <summary>The fingers taking part; never null.</summary>
    public FingerGestures.FingerList Fingers { get; set; }
    /// <summary>Seconds (Time.time) since the gesture started.</summary>
    public float ElapsedTime { get; set; }

    protected Gesture(Vector2 position, int fingerCount)
    {
        Position = position;
        StartPosition = position;
        Fingers = new FingerGestures.FingerList(fingerCount, position);
    }
}

public abstract class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase { get; set; }

    protected ContinuousGesture(ContinuousGesturePhase phase, Vector2 position, int fingerCount)
        : base(position, fingerCount)
    {
        Phase = phase;
    }
}

/// <summary>
/// One step of a drag: Started at the touch, Updated as it moves, Ended at the release. The
/// DragRecognizer sets StartPosition, DeltaMove, TotalMove and ElapsedTime when it delivers it.
/// </summary>
public class DragGesture : ContinuousGesture
{
    /// <summary>Move since the previous step of this drag.</summary>
    public Vector2 DeltaMove { get; set; }
    /// <summary>Move since the drag started.</summary>
    public Vector2 TotalMove { get; set; }

    public DragGesture(ContinuousGesturePhase phase, Vector2 position, int fingerCount = 1)
        : base(phase, position, fingerCount) { }
}

/// <summary>A tap (Taps in a row at one place).</summary>
public class TapGesture : Gesture
{
    public int Taps { get; set; }

    public TapGesture(Vector2 position, int taps = 1, int fingerCount = 1)
        : base(position, fingerCount)
    {
        Taps = taps;
    }
}

/// <summary>A finger moving on the screen, as the FingerMotionDetector reports it.</summary>
public class FingerMotionEvent
{
    public FingerGestures.Finger Finger { get; set; }
    public Vector2 Position { get; set; }

    public FingerMotionEvent(Vector2 position, int fingerIndex = 0)
    {
        Position = position;
        Finger = new FingerGestures.Finger(fingerIndex, position);
    }
}
