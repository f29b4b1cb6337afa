/*
 * Size class of a decor on the map; it picks the size of the select and build effects.
 */
namespace Zendanor
{
    public enum MapDecotSize
    {
        S1,
        S2,
        S3
    }
}
