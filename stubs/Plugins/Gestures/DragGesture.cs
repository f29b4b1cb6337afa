// Stand-in for the FingerGestures drag gesture: the fields of Gesture.
public class DragGesture : Gesture
{
}
