// Stand-in for 2D Toolkit's UI camera marker: the camera itself is the Camera beside it.
using UnityEngine;

public class tk2dUICamera : MonoBehaviour
{
}
