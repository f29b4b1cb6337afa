// Stand-in for 2D Toolkit's text mesh: holds the text and its look; Commit has nothing to rebuild.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    public int SortingOrder;
    public int wordWrapWidth;

    public void Commit() { }
}
