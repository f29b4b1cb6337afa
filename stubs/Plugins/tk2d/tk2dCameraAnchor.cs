// Stand-in for 2D Toolkit's camera anchor: holds the camera it anchors to.
using UnityEngine;

public class tk2dCameraAnchor : MonoBehaviour
{
    public Camera AnchorCamera;
}
