/*
 * Doll moves in the showroom, played by AnimationDollControllerExpansion.PlaySRAnimation.
 * GarmentShopDollDresser casts a garment's slot to this type, so the three show moves carry the
 * GarmentSlot numbers of dress, head dress and shoes; 3, the pet head dress slot, has no move.
 */
namespace Zendanor
{
    public enum AnimationDollSR
    {
        ShowDress = 0,
        ShowHead = 1,
        ShowShoes = 2,
        Happy = 4,
        Unhappy = 5
    }
}
