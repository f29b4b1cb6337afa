/*
 * Where a garment is worn; Garment.slot holds these numbers, and the award generator's slot
 * weights follow this order. HEAD_DRESS is another name for HEADDRESS.
 */
namespace Zendanor
{
    public enum GarmentSlot
    {
        DRESS = 0,
        HEADDRESS = 1,
        SHOES = 2,
        PETHEADDRESS = 3,

        HEAD_DRESS = HEADDRESS
    }
}
