/*
 * Declares one receipt item line, with a HeaderRowGuid and a short ItemNumber that orders it.
 */
namespace PacketParser.Entities.Interfaces.Scale
{


    public interface IScale_ReceiptDetail : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {




        System.Guid HeaderRowGuid { get; set; }
        short ItemNumber { get; set; }
        System.Guid ProductGuid { get; set; }
        string Name { get; set; }
        /// <summary>
        /// Price, discount, tax, weight quantity and total are all int here, so every amount is a
        /// whole number with no fractional part.
        /// </summary>
        int Price { get; set; }
        int Discount { get; set; }
        int TotalDiscount { get; set; }
        int PluTax { get; set; }
        int TotalDetailTax { get; set; }
        int WeightQuantity { get; set; }
        string Unit { get; set; }
        int TotalPrice { get; set; }


    }

}
