/*
 * A technical info title paired with its short ordinal position.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Product
{
    public class ProductTechnicalInfoUpdateModel
    {
        public string TechnicalInfoTitle { get; set; }
        public short Ordinal { get; set; }
    }
}
