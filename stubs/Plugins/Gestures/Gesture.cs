// Stand-in for the FingerGestures gesture base: no input arrives, so a gesture only carries what a test sets.
using UnityEngine;

public enum GestureRecognitionState
{
    Ready,
    Started,
    InProgress,
    Ended,
}

public abstract class Gesture
{
    public GestureRecognitionState State { get; set; }
    public Vector2 Position { get; set; }
    public Vector2 StartPosition { get; set; }
    public GameObject Selection { get; set; }
    public GameObject StartSelection { get; set; }
    public float StartTime { get; set; }
    public float ElapsedTime { get; set; }
}
