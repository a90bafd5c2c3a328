/*
 * Metadata class with no members; its instances carry no data.
 */
namespace PacketParser.Entities.MetaData
{
    public class SarNakhMetaData
    {
    }
}
