// Stand-in for the FingerGestures long-press gesture: the fields of Gesture.
public class LongPressGesture : Gesture
{
}
