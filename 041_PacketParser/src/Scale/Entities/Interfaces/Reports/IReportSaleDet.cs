using System;

namespace PacketParser.Scale.Entities.Interfaces.Reports
{
    /// <summary>
    /// One line of a sale read from a scale: the product (PluNo, PrdGuid, PrdCode), the quantity,
    /// the scale's prices and the same amounts converted for accounting.
    /// </summary>
    public interface IReportSaleDet
    {
        int Id { get; set; }
        int ScaleId { get; set; }
        int IM { get; set; }
        short Order { get; set; }
        int PluNo { get; set; }
        string PrdCode { get; set; }
        Guid PrdGuid { get; set; }
        string PrdName { get; set; }
        string UnitName { get; set; }
        double Qt { get; set; }
        string QtString { get; }
        decimal UnitPriceOnScale { get; set; }
        decimal DiscountOnScale { get; set; }
        decimal DiscountPercent { get; }
        decimal TaxOnScale { get; set; }
        decimal TotalPriceOnScale { get; set; }
        decimal AccountingUnitPrice { get; set; }
        decimal AccountingDiscount { get; set; }
        decimal AccountingTax { get; set; }
        decimal AccountingTotalPrice { get; set; }
    }
}
