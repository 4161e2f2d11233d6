/*
 * Byte-sized aircraft identifiers; Aircraft737 and ZB738 are aliases sharing B737NG's value 1.
 */
namespace SimDefinitions
{
    public enum Aircraft : byte
    {
        NoData,
        B737NG,
        B737MAX,
        Aircraft737 = B737NG, ZB738 = B737NG, AircraftA320 = 3, FF777 = 4
    }
}
