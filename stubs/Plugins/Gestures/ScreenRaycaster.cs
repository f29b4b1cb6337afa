// Stand-in for the FingerGestures screen raycaster: holds the bit mask of the layers its rays ignore.
using UnityEngine;

public class ScreenRaycaster : MonoBehaviour
{
    public int IgnoreLayerMask;
}
