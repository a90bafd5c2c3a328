/*
 * Three serial types pinned to explicit, non-consecutive short values.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnLkSerial : short
    {
        Type1 = 924,
        Type2 = 930,
        Type3 = 965
    }
}
