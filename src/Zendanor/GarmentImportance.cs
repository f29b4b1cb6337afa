/*
 * How often a garment is given as an award; Garment.importance holds these numbers, 1 by default,
 * and the award generator returns the drawn index plus one.
 */
namespace Zendanor
{
    public enum GarmentImportance
    {
        VERY_RARELY = 1,
        RARELY = 2,
        OFTEN = 3,
        VERY_OFTEN = 4
    }
}
