/*
 * State of a doll or its pet in the collection and factory lists.
 */
namespace Zendanor
{
    public enum DollPetStateInCollection
    {
        FUTURE,
        SALE,
        MISSED,
        SEWING,
        PURCHASE
    }
}
