// Stand-in for 2D Toolkit's UI mask: nothing is drawn, so it only has its transform.
using UnityEngine;

public class tk2dUIMask : MonoBehaviour
{
}
