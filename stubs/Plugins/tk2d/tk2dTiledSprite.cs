// Stand-in for 2D Toolkit's tiled sprite: holds its dimensions in pixels.
using UnityEngine;

public class tk2dTiledSprite : tk2dBaseSprite
{
    public Vector2 dimensions = new Vector2(50f, 50f);
}
