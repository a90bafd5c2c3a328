/*
 * Int price sources: factor, combo or fixed price, 0 to 2.
 */
namespace PacketParser.Entities
{
    public enum BarcodePriceType : int
    {
        FactorPrice = 0,
        ComboPrice = 1,
        FixedPrice = 2,

    }
}
