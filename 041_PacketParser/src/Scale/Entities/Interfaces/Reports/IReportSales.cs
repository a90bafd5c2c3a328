using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Scale.Entities.Interfaces.Reports
{
    /// <summary>
    /// A sale (receipt) read from a scale: where and when it was read, its lines in List, the
    /// totals as the scale gave them and as accounting registered them, and its read state.
    /// </summary>
    public interface IReportSales
    {
        int Id { get; set; }
        int ScaleId { get; set; }
        string ScaleName { get; set; }
        string ScaleNo { get; set; }
        string PortIp { get; set; }
        int MemId { get; set; }
        int FactorNo { get; set; }
        int SellId { get; set; }
        int BSellId { get; set; }
        int ClerkNo { get; set; }
        short Count { get; set; }
        string CustFullName { get; set; }
        string TotalBarcode { get; set; }
        DateTime DateM { get; set; }
        string DateSh { get; }
        string Time { get; }
        DateTime ReadDateM { get; set; }
        string ReadDateSh { get; }
        ReadStatus ReadSt { get; set; }
        List<IReportSaleDet> List { get; set; }
        decimal AghlamSumCalced { get; }
        decimal SumOnScale { get; set; }
        decimal DiscountOnScale { get; set; }
        decimal TaxOnScale { get; set; }
        decimal TotalSumOnScale { get; set; }
        short AccFactorNo { get; set; }
        int AccRegisterId { get; set; }
        DateTime AccRegisterTime { get; set; }
        decimal AccountingSum { get; set; }
        decimal AccountingDiscount { get; set; }
        decimal AccountingTax { get; set; }
        decimal AccountingTotalSum { get; set; }
    }
}
