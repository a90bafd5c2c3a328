/*
 * Declares the per-section menu contracts: each interface is a group of read-write boolean flags,
 * one per menu entry. The access classes implement all of them, so a caller can take a single
 * section's view of one instance. Because every flag has a public setter, a holder of any
 * interface can change an entry after the access object has been built.
 */
using PacketParser.Entities;

namespace AccountingDal.Access.Interfaces
{
    /// <summary>
    /// Instalment and loan entries; clsPrimaryAccess sets each of these false in its constructor.
    /// </summary>
    public interface IAghsatMenuAccess
    {
        bool AghsatM_Group { get; set; }
        bool AghsateSH_Add_Group { get; set; }
        bool AghsateSH_Add { get; set; }
        bool CMAghsateM_Add { get; set; }
        bool AghsateSH { get; set; }
        bool AghsateM { get; set; }
        bool VamPardakht { get; set; }
    }
    /// <summary>
    /// Cheque entries; in clsPrimaryAccess, CheckA2re and Check share one permission.
    /// </summary>
    public interface IChequeMenuAccess
    {
        #region "cheque"
        bool DasteCheck { get; set; }
        bool CheckA2re { get; set; }
        bool Check { get; set; }
        bool CheckPrint { get; set; }
        bool CheckPrintDesigner { get; set; }
        bool Check_BedehiTalab { get; set; }
        bool Check_Monthly { get; set; }
        bool CheckForm_Design { get; set; }


        #endregion
    }
    /// <summary>
    /// CustomerRole is filled from the CustomerRole section in clsPrimaryAccess, while the other
    /// flags come from the Customers section.
    /// </summary>
    public interface ICustomerMenuAccess
    {
        #region "customers"
        bool Customers { get; set; }
        bool CustListSelected { get; set; }
        bool CustReport { get; set; }
        bool CustSumSellQT { get; set; }
        bool CustSumSellPrice { get; set; }
        bool CustSumBuyQT { get; set; }
        bool CustSumBuyPrice { get; set; }
        bool CustSumBSellQT { get; set; }
        bool CustSumBSellPrice { get; set; }
        bool CustSumBBuy { get; set; }
        bool CustBBuyPrice { get; set; }
        bool CustSood { get; set; }
        bool CustMasir { get; set; }
        bool CustomerCards { get; set; }
        bool LastCust { get; set; }
        bool CustBedehiGeneration { get; set; }

        bool CustomerRole { get; set; }









        #endregion
    }
    /// <summary>
    /// Depot entries. In clsPrimaryAccess only Depot comes from a permission, and the other four
    /// are set false.
    /// </summary>
    public interface IDepotMenuAccess
    {
        #region "depot"
        bool Depot { get; set; }
        bool ProductsEnteghal { get; set; }
        bool DPTEnteghal { get; set; }
        bool DepotReceipt { get; set; }
        bool DepotHavale { get; set; }









        #endregion
    }
    /// <summary>
    /// Groups the account-list, fund, bank and expense flags with the accounting report flags.
    /// </summary>
    public interface IHesabMenuAccess
    {
        #region "Hesabdari"
        bool Hesab { get; set; }
        bool ListHesabKol { get; set; }
        bool ListHesabMoein { get; set; }
        bool ListHesabTafsil { get; set; }
        bool TafsilLevel { get; set; }
        bool Sandogh { get; set; }
        bool ReportSandogh { get; set; }
        bool Bank { get; set; }
        bool ReportBank { get; set; }
        bool Hazine { get; set; }
        bool Bardasht { get; set; }

        bool RPTKol { get; set; }
        bool TafsilRPT { get; set; }
        bool TarazAzmayeshi { get; set; }
        bool Tarazname { get; set; }
        bool DaftareRozname { get; set; }
        bool DaftareRozname_Kol { get; set; }
        bool DaftarMoein { get; set; }
        bool Sodozian { get; set; }
        bool SoodZianMonthly { get; set; }
        bool RPTSanad_All { get; set; }
        bool TarazeHesab { get; set; }
        bool TajmieTafsili { get; set; }
        bool Tafsil2Moeins { get; set; }
        bool Moein2Tafsils { get; set; }








        #endregion
    }
    /// <summary>
    /// ReportWage sits with these entries, but clsPrimaryAccess fixes it to false.
    /// </summary>
    public interface IKhazaneMenuAccess
    {
        #region "khazane"
        bool ReceptionInsert { get; set; }
        bool ReportReception { get; set; }
        bool PardakhtInsert { get; set; }
        bool ReportPardakht { get; set; }
        bool ReportWage { get; set; }







        #endregion
    }
}
