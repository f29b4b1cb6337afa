// Stand-in for 2D Toolkit's base sprite: holds the sprite's name, color, scale and sorting order; nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    public int SortingOrder;
    public string CurrentSpriteName = "";

    /// <summary>Without art every name counts as found, so it is stored and true comes back.</summary>
    public bool SetSprite(string spriteName)
    {
        CurrentSpriteName = spriteName;
        return true;
    }
}
