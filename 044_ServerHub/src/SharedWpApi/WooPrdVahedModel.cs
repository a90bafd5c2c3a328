/*
 * Holds names, an option, a quantity and a Guid, and builds WooCommerce variation metadata from
 * the Guid.
 */
namespace SharedWpApi
{
    public class WooPrdVahedModel
    {
        public string VahedName { get; set; }
        public System.Guid Guid { get; set; }
        public string Name { get; set; }

        public string Option { get; set; }

        /// <summary>
        /// When sb is null, a new StringBuilder is passed in its place.
        /// </summary>
        public System.Collections.Generic.List<WooCommerceNET.WooCommerce.v2.VariationMeta> ToGuidMetaData(System.Text.StringBuilder sb = null) =>
            WooUtility.FilleGuidMetaData<WooCommerceNET.WooCommerce.v2.VariationMeta>(sb ?? new System.Text.StringBuilder(), null, Guid);
        public float Quantity { get; set; } = 1;
    }
}
