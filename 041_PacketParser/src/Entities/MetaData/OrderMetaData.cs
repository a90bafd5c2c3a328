/*
 * Order metadata holding a people count and an optional tax block. OrderTaxMetaData groups tax
 * invoice settings: a nullable TaxTasvieMethod, customs and cottage details, bill type, invoice
 * template, contract id and tracking results.
 */
using PacketParser.EventArgs.TaxService;
using System.Collections.Generic;

namespace PacketParser.Entities.MetaData
{
    public class OrderMetaData
    {
        public int PeopleCount { get; set; }
        public OrderTaxMetaData Tax { get; set; }
    }

    public class OrderTaxMetaData
    {
        public EnTaxTasvieMethod? TaxTasvieMethod { get; set; }
        public string CustomsLicenseNumber { get; set; }
        public string CustomsCode { get; set; }
        public System.DateTime? CottageDate { get; set; }
        public string CottageNumber { get; set; }
        public EnTaxBillType TaxBillType { get; set; }
        public EnTaxInvoiceTemplate Template { get; set; }
        public string ContractUniqueId { get; set; }
        public List<TaxInvoiceTrackingEventArgs> ResultList { get; set; }
    }
   
}
