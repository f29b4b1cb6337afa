// Stand-in for 2D Toolkit's layout container sizer: holds its items, margin and spacing; Refresh has nothing to place.
using System.Collections.Generic;
using UnityEngine;

public class tk2dUILayoutContainerSizer : MonoBehaviour
{
    public List<tk2dUILayoutItem> layoutItems = new List<tk2dUILayoutItem>();
    public Vector2 margin = Vector2.zero;
    public float spacing;

    public void Refresh() { }
}
