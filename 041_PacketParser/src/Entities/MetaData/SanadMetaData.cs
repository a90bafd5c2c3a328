
/*
 * Empty class with no members and no base type besides object.
 */
namespace PacketParser.Entities.MetaData
{
    public class SanadMetaData
    {
    }
}
