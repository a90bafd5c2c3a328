using System;
using System.Collections.Generic;
using System.Linq;
using WooCommerceNET.WooCommerce.v2;
using WooCommerceNET.WooCommerce.v3;

namespace SharedWpApi
{
    /// <summary>Helpers of the shop sync: the accounting Guid a shop record carries in its "guid" meta field.</summary>
    public static class WooUtility
    {
        public static Guid GetGuidFromMetaData(this Customer customer) => GuidOf(customer?.meta_data);

        public static Guid GetGuidFromMetaData(this Product product) => GuidOf(product?.meta_data);

        private static Guid GuidOf(IEnumerable<WCMeta> meta) =>
            Guid.TryParse(meta?.FirstOrDefault(p => p.key?.ToLower() == "guid")?.value?.ToString(), out var guid) ? guid : Guid.Empty;
    }
}
