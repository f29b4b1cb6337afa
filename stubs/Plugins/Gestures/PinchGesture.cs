// Stand-in for the FingerGestures pinch gesture: the fingers' gap and its change since the last step.
public class PinchGesture : Gesture
{
    public float Gap { get; set; }
    public float Delta { get; set; }
}
