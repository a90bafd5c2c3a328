using PacketParser.Entities.Interfaces;
using System;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// One product in one depot of a stock report: the SD_/DD_ members are the totals of the
    /// period and of the movements before it (quantities and sums of buy, sell, returns,
    /// production, waste, discount, fare and marketer shares); the plain members are the totals
    /// of the sold and bought quantities and sums of the period report.
    /// </summary>
    public class KardexTajmieReportBusiness : IHasContext
    {
        public Guid ProductGuid { get; set; }
        public Guid DepotGuid { get; set; }
        public decimal SD_Debit { get; set; }
        public decimal SD_Credit { get; set; }
        public decimal SD_Sood { get; set; }
        public decimal SD_BuyPrice { get; set; }
        public decimal SD_SellSum { get; set; }
        public decimal SD_BBuySum { get; set; }
        public decimal SD_BSellSum { get; set; }
        public decimal SD_BazaryabDebit { get; set; }
        public decimal SD_Bazaryab_Credit { get; set; }
        public decimal SD_Discount_Credit { get; set; }
        public decimal SD_Discount_Debit { get; set; }
        public decimal SD_Keraye_Credit { get; set; }
        public decimal SD_Keraye_Debit { get; set; }
        public decimal SD_Tolid_Out_Sum { get; set; }
        public decimal SD_Tolid_in_Sum { get; set; }
        public decimal SD_Zayeat_Sum { get; set; }
        public decimal DD_Credit { get; set; }
        public decimal DD_Debit { get; set; }
        public decimal DD_Sood { get; set; }
        public decimal BackBuySum { get; set; }
        public decimal BackSellSum { get; set; }
        public decimal BackSellZian { get; set; }
        public decimal BuySum { get; set; }
        public decimal PishFactorSum { get; set; }
        public decimal SellSood { get; set; }
        public decimal SellSum { get; set; }
        public decimal TolidKhorojSum { get; set; }
        public decimal TolidVorodSum { get; set; }
        public decimal ZayeatSum { get; set; }
        public double SD_VorodQT { get; set; }
        public double SD_KhorojQT { get; set; }
        public double SD_BuyQT { get; set; }
        public double SD_SellQT { get; set; }
        public double SD_BBuyQT { get; set; }
        public double SD_BSellQT { get; set; }
        public double SD_Tolid_Out_QT { get; set; }
        public double SD_Tolid_in_QT { get; set; }
        public double SD_Zayeat_QT { get; set; }
        public double DD_VorodQT { get; set; }
        public double DD_KhorojQT { get; set; }
        public double BackBuyQt { get; set; }
        public double BackSellQt { get; set; }
        public double BuyQt { get; set; }
        public double PishFactorCount { get; set; }
        public double SellQt { get; set; }
        public double TolidKhorojQt { get; set; }
        public double TolidVorodQt { get; set; }
        public double ZayeatQt { get; set; }
        public string TechnicalInfo1 { get; set; }
        public string TechnicalInfo2 { get; set; }
        public string TechnicalInfo3 { get; set; }
        public string ContextGuid { get; set; }

        public KardexTajmieReportBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
}
