/*
 * Declares a receipt header identified by workstation IP and number, serial number, receipt number
 * and time, with user and invoice type and int totals for amounts, weights, items and tax.
 */
namespace PacketParser.Entities.Interfaces.Scale
{


    public interface IScale_ReceiptHeader : IHasGuid, IHasModified , IHasStatus , IHasJustGuid
    {

        string WorkstationIp { get; set; }
        int SerialNumber { get; set; }
        int ReceiptNumber { get; set; }
        System.DateTime ReceiptTime { get; set; }
        string GhorfehName { get; set; }
        short WorkstationNumber { get; set; }
        string UserName { get; set; }
        short InvoiceType { get; set; }
        int DiscountSupercharge { get; set; }
        int TotalAmounts { get; set; }
        int TotalWeights { get; set; }
        int TotalItems { get; set; }
        int TotalTax { get; set; }
        /// <summary>
        /// Tax is short while TotalTax is int, so the two hold different ranges.
        /// </summary>
        short Tax { get; set; }
        int TotalItemFromPlu { get; set; }

    }

}
