/*
 * Declares ReciptMetaData, a public class that has no members.
 */
using static PacketParser.PersianNameAttribute;


namespace PacketParser.Entities.MetaData.Hotel
{
    public class ReciptMetaData
    {

    }
}
