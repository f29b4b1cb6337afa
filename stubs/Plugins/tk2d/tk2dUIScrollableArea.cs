// Stand-in for 2D Toolkit's scrollable area: holds the scroll position (0..1), the content length and the visible length.
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
    public bool allowScrollWheel = true;
    public bool allowSwipeScrolling = true;

    float value;
    public float Value
    {
        get { return value; }
        set { this.value = Mathf.Clamp01(value); }
    }

    public float ContentLength { get; set; }
    public float VisibleAreaLength { get; set; }
}
