namespace PacketParser.Entities
{
    /// <summary>
    /// Kind of entity a WooCommerce id is mapped to.
    /// </summary>
    public enum WooEntityType : short
    {
        Customer = 0,
        Product = 1,
        ProductCategory = 2,
        ProductAttribute = 3,
        Vahed = 4,
        Factor = 5,
        /// <summary>A variation of a shop product (one unit or attribute option of it).</summary>
        Variation = 6,

        /// <summary>
        /// Other names used by callers for the same kinds.
        /// </summary>
        Order = Factor,
        product = Product,
        attribute = ProductAttribute,
    }
}
