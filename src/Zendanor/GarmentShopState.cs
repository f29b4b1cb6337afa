/*
 * What the showroom screen is busy with: nothing, locked, a popup, rotating the doll or the
 * tutorial.
 */
namespace Zendanor
{
    public enum GarmentShopState
    {
        NONE,
        LOCKED,
        POPUP,
        ROTATING,
        TUTORIAL
    }
}
