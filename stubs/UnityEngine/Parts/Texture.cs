// Stand-in for Unity's Texture: the base of the image assets; nothing is drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal Texture() { }
    }
}
