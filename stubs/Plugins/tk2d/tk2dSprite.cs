// Stand-in for 2D Toolkit's sprite: the state of tk2dBaseSprite.
public class tk2dSprite : tk2dBaseSprite
{
}
