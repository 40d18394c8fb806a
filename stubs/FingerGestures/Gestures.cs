// Stands in for the FingerGestures library's gesture objects (Gesture, ContinuousGesture, DragGesture,
// TapGesture, ContinuousGesturePhase, FingerMotionEvent, FingerGestures.Finger / FingerList): plain
// data the host fills and delivers through a recognizer (see Recognizers.cs).
using System.Collections.Generic;
using UnityEngine;

public static class FingerGestures
{
    /// <summary>One finger on the screen.</summary>
    public class Finger { }

    public class FingerList : List<Finger>
    {
        /// <summary>count fingers.</summary>
        public FingerList(int count)
        {
            for (int i = 0; i < count; i++) Add(new Finger());
        }
    }
}

public enum ContinuousGesturePhase { Started, Updated, Ended }

public abstract class Gesture
{
    /// <summary>Screen position of the gesture (the fingers' centre), in pixels.</summary>
    public Vector2 Position { get; set; }
    /// <summary>The fingers taking part; never null.</summary>
    public FingerGestures.FingerList Fingers { get; set; }

    protected Gesture(Vector2 position, int fingerCount)
    {
        Position = position;
        Fingers = new FingerGestures.FingerList(fingerCount);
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

/// <summary>One step of a drag: Started at the touch, Updated as it moves, Ended at the release.</summary>
public class DragGesture : ContinuousGesture
{
    public DragGesture(ContinuousGesturePhase phase, Vector2 position, int fingerCount = 1)
        : base(phase, position, fingerCount) { }
}

/// <summary>A tap.</summary>
public class TapGesture : Gesture
{
    public TapGesture(Vector2 position) : base(position, 1) { }
}

/// <summary>A finger moving on the screen, as the FingerMotionDetector reports it.</summary>
public class FingerMotionEvent { }
