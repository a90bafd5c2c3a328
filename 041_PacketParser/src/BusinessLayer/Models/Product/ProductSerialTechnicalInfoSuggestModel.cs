/*
 * One suggested serial technical info value with its short ordinal.
 */
namespace PacketParser.BusinessLayer.Models.Product
{
    public class ProductSerialTechnicalInfoSuggestModel
    {
        public string Value { get; set; }
        public short Ordinal { get; set; }
    }
}
