/*
 * Holds a single decimal Percent; no range check, so negative or over-hundred values pass.
 */
namespace EntityCache.Business.Accounting.Gift.TypeClasses
{
    public class PercentDiscountClass
    {
        public decimal Percent { get; set; }
    }
}
