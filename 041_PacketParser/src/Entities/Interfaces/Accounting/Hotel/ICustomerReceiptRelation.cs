/*
 * Two Guids tying a customer to a receipt, with no key or status members.
 */
namespace PacketParser.Entities.Interfaces.Accounting.Hotel
{
    public interface ICustomerReceiptRelation
    {
        System.Guid CustomerGuid { get; set; }
        System.Guid ReceiptGuid { get; set; }
    }
}
