/*
 * Holds one product price at one price level, linking ProductGuid and PriceLevelGuid with price,
 * quantity, profit and delivery-status fields. Attributes attach Persian display names and mark
 * Guid as the identity used for comparison. The type has no logic of its own.
 */
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;

namespace PacketParser.Entities
{
    [PersianNameAttribute.PersianName("قیمت کالا")]
    public class WebProductPriceRelation
    : Interfaces.Accounting.Product.IProductPriceRelation
    {
        [IdentityAttribute.IdentityValue("شناسه برای مقایسه")]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// With JsonIgnore, Status is neither written nor read by Newtonsoft, so a deserialized
        /// instance keeps the default value false.
        /// </summary>
        [JsonIgnore]
        public bool Status { get; set; }

        public Guid ProductGuid { get; set; }

        [PersianNameAttribute.PersianName("قیمت")]
        public decimal Price { get; set; }

        [PersianNameAttribute.PersianName("تعداد")]
        public decimal Quantity { get; set; }

        [PersianNameAttribute.PersianName("سود")]
        public decimal Profit { get; set; }
        public decimal KasrRial { get; set; }
        public Guid PriceLevelGuid { get; set; }
        public EnPriceLevelType Type { get; set; }
        /// <summary>
        /// This field is nullable, so a price may have no unit.
        /// </summary>
        public Guid? UnitGuid { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
    }
}
