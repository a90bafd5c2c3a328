/*
 * Holds a gift's maximum count as a decimal value.
 */
namespace PacketParser.Entities.MetaData
{
    public class GiftMetaData
    {
        public decimal MaxGiftCount { get; set; }
    }
}
