// Stand-in for the FingerGestures tap gesture: the fields of Gesture.
public class TapGesture : Gesture
{
}
