// Stand-in for the FingerGestures swipe gesture: the fields of Gesture.
public class SwipeGesture : Gesture
{
}
