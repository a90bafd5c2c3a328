/*
 * Carries one decimal Price with public get and set and no validation, so it defaults to zero.
 */
namespace EntityCache.Business.Accounting.Gift.TypeClasses
{
    public class AmountDiscountClass
    {
        public decimal Price { get; set; }
    }
}
