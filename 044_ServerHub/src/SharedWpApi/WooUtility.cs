using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using WooCommerceNET.WooCommerce.v2;
using WooCommerceNET.WooCommerce.v3;

namespace SharedWpApi
{
    /// <summary>Helpers of the shop sync: the accounting Guid a shop record carries in its "guid" meta field.</summary>
    public static class WooUtility
    {
        public static Guid GetGuidFromMetaData(this Customer customer) => GuidOf(customer?.meta_data);

        public static Guid GetGuidFromMetaData(this Product product) => GuidOf(product?.meta_data);

        /// <summary>
        /// Writes item to the shop customer id; with an invoice number, adds it as a "dor" shipping line unless the
        /// record read (a customer) already lists it.
        /// </summary>
        public static Task<WooResult<Customer>> Update_NotDuplicateFields<TRecord>(this TRecord record, WooInstance instance, Customer item, long id, StringBuilder sb, int factorNo = 0)
        {
            if (factorNo != 0)
            {
                var lines = (record as Customer)?.shipping_lines ?? new List<WooCommerceNET.WooCommerce.v2.OrderShippingLine>();
                if (!lines.Any(l => l.method_id == "dor" && l.total == factorNo.ToString()))
                    item.shipping_lines = lines.Append(new WooCommerceNET.WooCommerce.v2.OrderShippingLine { method_id = "dor", total = factorNo.ToString() }).ToList();
            }
            return instance.Instance().Customer_Update(instance, id, Guid.Empty, item, 0, 0, 0, sb, default);
        }

        /// <summary>A record's meta fields with its "guid" field set to the accounting Guid (the other fields kept).</summary>
        public static List<TMeta> FilleGuidMetaData<TMeta>(this StringBuilder sb, List<TMeta> meta, Guid guid) where TMeta : WCMeta, new()
        {
            var list = meta?.Where(p => p.key?.ToLower() != "guid").ToList() ?? new List<TMeta>();
            list.Add(new TMeta { key = "guid", value = guid.ToString() });
            sb?.AppendLine($"meta guid:{guid}");
            return list;
        }

        /// <summary>
        /// What a failed shop call means: an id the shop does not hold (CustomRestAPI's KeyNotFoundException) is a
        /// warning, anything else an error.
        /// </summary>
        public static ReturnedSaveFuncInfo HandleInvalidId(Exception exception)
        {
            var ret = new ReturnedSaveFuncInfo();
            if (exception is KeyNotFoundException)
                return ret.AddReturnedValue(ReturnedState.Warning, exception.Message);
            return ret.AddReturnedValue(exception);
        }

        private static Guid GuidOf(IEnumerable<WCMeta> meta) =>
            Guid.TryParse(meta?.FirstOrDefault(p => p.key?.ToLower() == "guid")?.value?.ToString(), out var guid) ? guid : Guid.Empty;
    }
}
