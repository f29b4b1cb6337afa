// Stand-in for 2D Toolkit's layout item: an entry of a container sizer with its size proportion.
using System;

[Serializable]
public class tk2dUILayoutItem
{
    public float sizeProportion = 1f;
}
