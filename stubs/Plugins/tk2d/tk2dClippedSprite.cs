// Stand-in for 2D Toolkit's clipped sprite: holds its clip rectangle (0..1 of the sprite).
using UnityEngine;

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Rect ClipRect = new Rect(0f, 0f, 1f, 1f);
}
