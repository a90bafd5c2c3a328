/*
 * Declares one sale line for a scale and a product, holding the product code and name, PLU number
 * and unit name, with decimal unit price, discount, tax, total and quantity.
 */
namespace PacketParser.Entities.Interfaces.Scale
{


    public interface IScale_SaleDetail : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {



        System.Guid ScaleGuid { get; set; }
        System.Guid ProductGuid { get; set; }
        string ProductCode { get; set; }
        string ProductName { get; set; }

        int PluNumber { get; set; }
        string UnitName { get; set; }
        decimal UnitPrice { get; set; }
        decimal Discount { get; set; }
        decimal Tax { get; set; }        
        
        decimal TotalPrice { get; set; }
        decimal QT { get; set; }
        int IM { get; set; }
        short Order { get; set; }

        /// <summary>
        /// The Accounting fields are separate from UnitPrice, Discount, Tax and TotalPrice, so one
        /// line keeps two sets of figures side by side.
        /// </summary>
        decimal AccountingUnitPrice { get; set; }
        decimal AccountingDiscount { get; set; }
        int MyProperty { get; set; }
        decimal AccountingTax { get; set; }
        decimal AccountingTotalPrice { get; set; }

    }

}
