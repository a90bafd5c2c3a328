namespace EntityCache.Business.Accounting.Gift.TypeClasses
{
    public class ForEachProductSpecialGiftClass
    {
        public string Product { get; set; }
        /// <summary>
        /// Count is a decimal, so fractional quantities are accepted alongside a Product string.
        /// </summary>
        public decimal Count { get; set; }
    }
}
