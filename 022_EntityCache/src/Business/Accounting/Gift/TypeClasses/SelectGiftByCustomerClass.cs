namespace EntityCache.Business.Accounting.Gift.TypeClasses
{
    public class SelectGiftByCustomerClass
    {
        public string Product { get; set; }
        /// <summary>
        /// Decimal Count accepts fractions and negatives, since nothing here validates it.
        /// </summary>
        public decimal Count { get; set; }
    }
}
