/*
 * State of a doll on the doll shop shelf: coming later, on sale, or already bought.
 */
namespace Zendanor.DollShop
{
    public enum DollFactoryStateEnum
    {
        COMING,
        AVAILABLE,
        PURCHASED
    }
}
