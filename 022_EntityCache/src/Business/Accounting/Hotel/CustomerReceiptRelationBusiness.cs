/*
 * Links one receipt to one customer by their Guids. It also holds the customer's name fields, a
 * code and a checked flag, plus the context string passed to its constructor, and has no logic of
 * its own.
 */
using System;
using PacketParser.Entities.Interfaces.Accounting.Hotel;

namespace EntityCache.Business.Accounting.Hotel
{
    public class CustomerReceiptRelationBusiness: ICustomerReceiptRelation, PacketParser.Entities.Interfaces.IHasContext
    {
        public Guid ReceiptGuid { get; set; }
        public Guid CustomerGuid { get; set; }
        public string CustomerName { get; set; }
        public string CustomerFamily { get; set; }
        public string ContextGuid { get; set; }
        public long Code { get; set; }
        public bool IsChecked { get; set; }
        public CustomerReceiptRelationBusiness(string contextGuid)
        {
            ContextGuid=contextGuid;
        }
    }
}
