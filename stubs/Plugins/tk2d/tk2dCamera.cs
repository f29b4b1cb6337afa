// Stand-in for 2D Toolkit's camera: only its transform is used.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
}
