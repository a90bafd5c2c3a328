using PacketParser.Entities;

namespace PacketParser.Filters.Configs
{
    public class OrderJoinConfig
    {
        public WebOrder Order { get; set; }

        /// <summary>
        /// Both change flags default to true, while clearing current items defaults to false.
        /// </summary>
        public bool ChangeDiscount { get; set; } = true;

        public bool ChangeVisitor { get; set; } = true;

        public bool ClearCurrentOrderItems { get; set; }

        public EnPriceType PriceType { get; set; }

        /// <summary>
        /// Price level the joined items take their price from; Guid.Empty keeps the web order's prices,
        /// and the ParentDefaults.PriceLevel guids choose the last sale or purchase price.
        /// </summary>
        public System.Guid PriceTypeGuid { get; set; }
    }
}
