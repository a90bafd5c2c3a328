/*
 * Links a receipt detail to a service, carrying quantity, price, and paired price and percent
 * values for discount, Avarez and tax.
 */
namespace PacketParser.Entities.Interfaces.Accounting.Hotel
{
    public interface IServiceReceiptDetailRelation
    {
        System.Guid ReceiptDetailGuid { get; set; }
        System.Guid ServiceGuid { get; set; }
        decimal Quantity { get; set; }
        decimal Price { get; set; }
        decimal DiscountPrice { get; set; }
        decimal DiscountPercent { get; set; }
        decimal AvarezPrice { get; set; }
        decimal AvarezPercent { get; set; }
        decimal TaxPrice { get; set; }
        decimal TaxPercent { get; set; }
    }
}
