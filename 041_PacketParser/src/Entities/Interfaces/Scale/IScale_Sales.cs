/*
 * Declares a sale header with scale Guid, name and number, memory Guid, port IP, factor and clerk
 * numbers, dates with string counterparts, and decimal sum, tax, discount and total.
 */
namespace PacketParser.Entities.Interfaces.Scale
{


    public interface IScale_Sales : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {

        string TotalBarcode { get; set; }

        System.Guid MemoryGuid { get; set; }
        System.DateTime DateM { get; set; }
        string DateSH { get; set; }

        System.DateTime ReadDateM { get; set; }
        string MyProperty { get; set; }
        string ReadDateSH { get; set; }
        string PortIP { get; set; }
        /// <summary>
        /// Count is short, so it can hold at most 32767.
        /// </summary>
        short Count { get; set; }

        decimal Sum { get; set; }
        decimal Tax { get; set; }
        decimal Discount { get; set; }
        decimal TotalSum { get; set; }
        string ScaleNumber { get; set; }

        System.Guid ScaleGuid { get; set; }

        int FactorNumber { get; set; }
        int ClerkNumber { get; set; }
        string ScaleName { get; set; }
        /// <summary>
        /// The Accounting fields keep a second set of sums beside Sum, Tax, Discount and TotalSum,
        /// together with the accounting register's Guid, time, status flag and factor number.
        /// </summary>
        decimal AccountingSum { get; set; }
        decimal AccountingDiscount { get; set; }
        decimal AccountingTax { get; set; }
        decimal AccountingTotalSum { get; set; }
        System.Guid AccountingRegisterGuid { get; set; }
        System.DateTime AccountingRegisterTime { get; set; }
        string CustomerFullName { get; set; }
        int AccountingFactorNumber { get; set; }
        bool AccountingRegisterStatus { get; set; }

    }

}
