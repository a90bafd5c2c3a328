/*
 * Pairs a Product string with a decimal Count; Product defaults to null until set.
 */
namespace EntityCache.Business.Accounting.Gift.TypeClasses
{
    public class ForAllOneGiftClass
    {
        public string Product { get; set; }
        public decimal Count { get; set; }
    }
}
