/*
 * Holds one product-and-depot row of a stock report as plain settable properties, with no logic of
 * its own beyond keeping the context key it is built with. Every other member starts at its type's
 * default (zero, null or Guid.Empty) until the code that builds the report assigns it.
 * Quantity-like members are double while money-like members are decimal. C# has no implicit
 * conversion between the two, so any arithmetic that mixes them needs an explicit cast.
 */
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
        /// <summary>
        /// ProductGuid and DepotGuid are the pair the row belongs to; nothing here checks them, so
        /// a row that is never filled carries Guid.Empty for both.
        /// </summary>
        public Guid ProductGuid { get; set; }
        public Guid DepotGuid { get; set; }
        /// <summary>
        /// The SD_ and DD_ sums are decimal and unchecked, so a negative or zero total is stored
        /// exactly as assigned.
        /// </summary>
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
        /// <summary>
        /// From here the quantity members are double; adding SD_VorodQT to a decimal such as
        /// SD_BuyPrice will not compile without converting one side first.
        /// </summary>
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
        /// <summary>
        /// PishFactorCount is a double like the other quantity members, so a fractional value is
        /// kept rather than truncated.
        /// </summary>
        public double PishFactorCount { get; set; }
        public double SellQt { get; set; }
        public double TolidKhorojQt { get; set; }
        public double TolidVorodQt { get; set; }
        public double ZayeatQt { get; set; }
        /// <summary>
        /// TechnicalInfo1 to TechnicalInfo3 are null until assigned; callers that concatenate or
        /// compare them must allow for null.
        /// </summary>
        public string TechnicalInfo1 { get; set; }
        public string TechnicalInfo2 { get; set; }
        public string TechnicalInfo3 { get; set; }
        /// <summary>
        /// The Amani pairs follow the same split as the rest: counts are double and sums are
        /// decimal.
        /// </summary>
        public double AmaniKhorojCount { get; set; }
        public decimal AmaniKhorojSum { get; set; }
        public double AmaniVorodCount { get; set; }
        public decimal AmaniVorodSum { get; set; }
        public decimal Amount { get; set; }
        /// <summary>
        /// BPercent1 to BPercent4 are decimal with no range enforced, so a value such as 150 is
        /// kept as it is.
        /// </summary>
        public decimal BPercent1 { get; set; }
        public decimal BPercent2 { get; set; }
        public decimal BPercent3 { get; set; }
        public decimal BPercent4 { get; set; }
        public decimal DD_BazaryabDebit { get; set; }
        public decimal DD_Bazaryab_Credit { get; set; }
        public decimal DD_Discount_Credit { get; set; }
        public decimal DD_Discount_Debit { get; set; }
        public decimal DD_Keraye_Credit { get; set; }
        public decimal DD_Keraye_Debit { get; set; }
        /// <summary>
        /// DepotName and the other name and code strings are held beside the GUIDs, and nothing
        /// keeps them in step with DepotGuid or ProductGuid.
        /// </summary>
        public string DepotName { get; set; }
        public decimal DiscountPercent { get; set; }
        /// <summary>
        /// The ED_ members reuse the SD_ names with the same types, double for quantities and
        /// decimal for sums, so code that handles one family can be mirrored for the other.
        /// </summary>
        public double ED_BBuyQT { get; set; }
        public decimal ED_BBuySum { get; set; }
        public double ED_BSellQT { get; set; }
        public decimal ED_BSellSum { get; set; }
        public decimal ED_BazaryabDebit { get; set; }
        public decimal ED_Bazaryab_Credit { get; set; }
        public decimal ED_BuyPrice { get; set; }
        public double ED_BuyQT { get; set; }
        public decimal ED_Credit { get; set; }
        public decimal ED_Debit { get; set; }
        public decimal ED_Discount_Credit { get; set; }
        public decimal ED_Discount_Debit { get; set; }
        public decimal ED_Keraye_Credit { get; set; }
        public decimal ED_Keraye_Debit { get; set; }
        public double ED_KhorojQT { get; set; }
        public double ED_SellQT { get; set; }
        public decimal ED_SellSum { get; set; }
        public decimal ED_Sood { get; set; }
        public double ED_Tolid_Out_QT { get; set; }
        public decimal ED_Tolid_Out_Sum { get; set; }
        public double ED_Tolid_in_QT { get; set; }
        public decimal ED_Tolid_in_Sum { get; set; }
        public double ED_VorodQT { get; set; }
        public double ED_Zayeat_QT { get; set; }
        public decimal ED_Zayeat_Sum { get; set; }
        public string GroupName { get; set; }
        public double PreBuyCount { get; set; }
        public decimal PreBuySum { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        /// <summary>
        /// The Rem_ members repeat that naming and typing again, covering the same quantity and sum
        /// kinds.
        /// </summary>
        public double Rem_BBuyQT { get; set; }
        public decimal Rem_BBuySum { get; set; }
        public double Rem_BSellQT { get; set; }
        public decimal Rem_BSellSum { get; set; }
        public decimal Rem_BazaryabDebit { get; set; }
        public decimal Rem_Bazaryab_Credit { get; set; }
        public decimal Rem_BuyPrice { get; set; }
        public double Rem_BuyQT { get; set; }
        public decimal Rem_Credit { get; set; }
        public decimal Rem_Debit { get; set; }
        public decimal Rem_Discount_Credit { get; set; }
        public decimal Rem_Discount_Debit { get; set; }
        public decimal Rem_Keraye_Credit { get; set; }
        public decimal Rem_Keraye_Debit { get; set; }
        public double Rem_KhorojQT { get; set; }
        public double Rem_SellQT { get; set; }
        public decimal Rem_SellSum { get; set; }
        public decimal Rem_Sood { get; set; }
        public double Rem_Tolid_Out_QT { get; set; }
        public decimal Rem_Tolid_Out_Sum { get; set; }
        public double Rem_Tolid_in_QT { get; set; }
        public decimal Rem_Tolid_in_Sum { get; set; }
        public double Rem_VorodQT { get; set; }
        public double Rem_Zayeat_QT { get; set; }
        public decimal Rem_Zayeat_Sum { get; set; }
        /// <summary>
        /// TechnicalInfo4 to TechnicalInfo8 continue the first three and are also null by default.
        /// </summary>
        public string TechnicalInfo4 { get; set; }
        public string TechnicalInfo5 { get; set; }
        public string TechnicalInfo6 { get; set; }
        public string TechnicalInfo7 { get; set; }
        public string TechnicalInfo8 { get; set; }
        /// <summary>
        /// Each of V2, V3 and V4 is a Guid, name and quantity triple. A null Guid leaves its name
        /// null and its quantity at zero unless those are set on their own.
        /// </summary>
        public Guid? V2Guid { get; set; }
        public string V2Name { get; set; }
        /// <summary>
        /// Unlike the other quantities, the V2Qt, V3Qt and V4Qt members are decimal, so mixing them
        /// with a double quantity such as SellQt needs a cast.
        /// </summary>
        public decimal V2Qt { get; set; }
        public Guid? V3Guid { get; set; }
        public string V3Name { get; set; }
        public decimal V3Qt { get; set; }
        public Guid? V4Guid { get; set; }
        public string V4Name { get; set; }
        public decimal V4Qt { get; set; }
        public string VahedName { get; set; }
        /// <summary>
        /// ContextGuid is also publicly settable, so it can change after construction; the
        /// constructor only gives it its first value.
        /// </summary>
        public string ContextGuid { get; set; }

        /// <summary>
        /// The single constructor makes every instance start with a context key. A null or empty
        /// key is stored without any check.
        /// </summary>
        public KardexTajmieReportBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
}
