/*
 * Data holder for a product attribute's name, slug, ordinal, modification time and status.
 * IsChecked is left out of JSON serialization, so it never travels with the serialized object.
 */
using EntityCache.Repository.Cache.Logging;
using PacketParser.Entities.Interfaces.Accounting;
using static PacketParser.Utilities;
using Serilog;
using System;
using System.Text.Json.Serialization;

namespace EntityCache.Business.Accounting.ProductAttrebutes
{
    public class ProductAttributeReportBusiness : IProductAttribute
    {
        public string Name { get; set; }
        public Guid Guid { get; set; }
        public string Slug { get; set; }// اختیاری
        public short Ordinal { get; set; }

        public DateTime Modified { get; set; }


        [JsonIgnore]
        public bool IsChecked { get; set; }   // کنترل فقط در کلاینت ست می شود
        public bool Status { get; set; }

    }
}
