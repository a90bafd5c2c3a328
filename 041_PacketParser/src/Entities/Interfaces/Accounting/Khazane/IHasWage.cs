/*
 * Declares wage members: optional wage, WageMoeinGuid and WageTafsilGuid links, a WagePrice, and a
 * Price that callers can only read.
 */
namespace PacketParser.Entities.Interfaces.Accounting.Khazane
{
    public interface IHasWage
    {
        System.Guid? WageGuid { get; set; }
        System.Guid? WageMoeinGuid { get; set; }
        System.Guid? WageTafsilGuid { get; set; }
        decimal WagePrice { get; set; }
        decimal Price { get; }
    }
}
