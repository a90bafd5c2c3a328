/*
 * Declares read-write boolean flags for menu entries, split into one interface per group, such as
 * the order, Payamak, product, Sanad, Tolid, user and web groups. IMenuAccess inherits thirteen of
 * these group interfaces and adds general flags of its own. A single implementing object therefore
 * carries every flag, and callers can read or change any of them through one IMenuAccess
 * reference. The interfaces hold no logic: no flag is derived from another, and each
 * implementation decides the defaults and what each value controls.
 */
namespace AccountingDal.Access.Interfaces
{
    /// <summary>
    /// Any class implementing this interface must supply a getter and setter for the flags below
    /// and for every flag of all thirteen inherited interfaces. Adding a property to any one of
    /// those interfaces therefore forces a change in each implementation of IMenuAccess.
    /// </summary>
    public interface IMenuAccess : IAghsatMenuAccess, IChequeMenuAccess, ICustomerMenuAccess, IDepotMenuAccess, IHesabMenuAccess, IKhazaneMenuAccess, IOrderMenuAccess, IPayamakMenuAccess, IProductMenuAccess, ISanadMenuAccess, ITolidMenuAccess, IUserMenuAccess, IWebMenuAccess
    {
        #region Menu 
        /// <summary>
        /// These general flags belong to no single group, and each one requires a public setter, so
        /// every implementation must let callers of the interface change them.
        /// </summary>
        bool Settings { get; set; }
        bool Bazsazi { get; set; }
        bool Backup { get; set; }
        bool Restore { get; set; }
        bool SetDateTime { get; set; }
        bool ReportGenerator { get; set; }
        bool Calc { get; set; }
        bool Note { get; set; }
        bool HelpBook { get; set; }
        bool SoftWareDescription { get; set; }
        bool Activation { get; set; }
        bool About { get; set; }
        bool ModiriatPass { get; set; }
        bool MaliYearTransfer { get; set; }
        bool RasGiri { get; set; }
        bool CollingLine { get; set; }
        bool CallingLog { get; set; }
        bool TicketMenu { get; set; }
        bool CMFile { get; set; }
        bool PakhshMuyragi { get; set; }
        bool Lottery { get; set; }
        bool Decimal { get; set; }
        bool Services { get; set; }
        bool VisitAdd { get; set; }
        bool VisitList { get; set; }
        bool DocumentReview { get; set; }
        bool SpecialInformation { get; set; }
        #endregion

    }

    /// <summary>
    /// Insert and report flags for the same kind of order are separate properties, so setting one
    /// leaves the other unchanged unless an implementation links them.
    /// </summary>
    public interface IOrderMenuAccess
    {
        bool PishFactorAdd { get; set; }
        bool PreBuyAdd { get; set; }
        bool RPTPishFactor { get; set; }
        bool PreBuyReport { get; set; }
        bool Sell_Res_Insert { get; set; }
        bool SellInsert { get; set; }
        bool ReportSell { get; set; }
        bool Zayeat { get; set; }
        bool RPTZayeat { get; set; }
        bool BuyInsert { get; set; }
        bool ReportBuy { get; set; }
        bool SellBackInsert { get; set; }
        bool ReportSellBack { get; set; }
        bool BuyBackInsert { get; set; }
        bool ReportBuyBack { get; set; }
        bool Amani_Varede { get; set; }
        bool Amani_VaredeReport { get; set; }
        bool Amani_Sadere { get; set; }
        bool Amani_SadereReport { get; set; }
        bool AddResid { get; set; }
        bool RPTResid { get; set; }
        bool TTMS { get; set; }
        bool TozieeList { get; set; }

    }

    public interface IPayamakMenuAccess
    {
        #region Menu Payamak
        /// <summary>
        /// Payamak sits beside its sub-flags with no declared link between them. Whether the
        /// sub-flags matter when it is false is left to the implementation and its callers.
        /// </summary>
        bool Payamak { get; set; }
        bool Payamak_PhoneBook_Insert { get; set; }
        bool Payamak_PhoneBook { get; set; }
        bool Payamak_SendNewMessage { get; set; }
        bool Payamak_RPT_Sent { get; set; }
        bool Payamak_RPT_OutBox { get; set; }
        bool Payamak_RPT_Inbox { get; set; }
        #endregion

    }

    public interface IProductMenuAccess
    {
        #region Products
        bool PrdListSelected { get; set; }
        bool PrdSerialA2re { get; set; }
        bool PrdSerial { get; set; }
        bool Product { get; set; }
        bool PrdUnderPointOrder { get; set; }
        bool PrdCardex { get; set; }
        /// <summary>
        /// The PrdCardex variants below are independent properties, and none is derived from
        /// another.
        /// </summary>
        bool PrdCardexQT { get; set; }
        bool PrdCardexDec { get; set; }
        bool PrdCardex_DEC_QT { get; set; }
        bool PrdCardex2re { get; set; }
        bool PrdCardex2reQT { get; set; }
        bool PrdCardex2reRial { get; set; }
        bool PrdCardex2reQTRial { get; set; }
        bool PrdSood { get; set; }
        bool PrdCustomer { get; set; }
        bool PrdFactorReports { get; set; }
        bool PrdTolidReports { get; set; }
        bool PrdOtherReports { get; set; }
        bool PrdTotalReports { get; set; }
        bool PrdFRMSumBBuy { get; set; }
        bool PrdFRMSumBSell { get; set; }
        bool PrdFRMSumBuy { get; set; }
        bool PrdFRMSumSell { get; set; }
        bool PrdFRMSumTolid { get; set; }
        bool PrdFRMSumZayeat { get; set; }
        bool PrdFRSumMDPTEnteghal { get; set; }
        bool PrdFRMSumPishfactor { get; set; }
        bool PrdAnbarGardani { get; set; }
        bool PrdAnbarGardani_Report { get; set; }
        bool BarcodeManagement { get; set; }
        bool Scale { get; set; }
        bool PrdAdvariReport { get; set; }
        bool AnbarGardani_DataCallector { get; set; }
        bool ProductVariation { get; set; }
        #endregion

    }

    public interface ISanadMenuAccess
    {
        #region Sanad
        bool SandoghSandoghEnteghal { get; set; }
        bool BankBardashteNaghd { get; set; }
        bool BankKarmozd { get; set; }
        bool BanknBankEnteghal { get; set; }
        bool BankVarizeNaghd { get; set; }
        bool BankVarizeSood { get; set; }
        bool SanadSimpleInsert { get; set; }
        bool SanadInsert { get; set; }
        bool SanadSort { get; set; }
        bool SanadRecovery { get; set; }
        bool SellMoghayerat { get; set; }
        bool SanadStatusReport { get; set; }
        bool DocumentTransfer { get; set; }
        #endregion
    }

    /// <summary>
    /// Tolid is one flag beside four others of the same group, and the interface states no order or
    /// dependency among them.
    /// </summary>
    public interface ITolidMenuAccess
    {
        #region Tolid 
        bool AddTolid { get; set; }
        bool TolidReport { get; set; }
        bool FormulaTolidDef { get; set; }
        bool Tolid { get; set; }
        bool TolidSummary { get; set; }
        #endregion

    }

    public interface IUserMenuAccess
    {
        #region User 
        bool User { get; set; }
        bool Cashier { get; set; }
        bool UserLog { get; set; }
        #endregion

    }

    public interface IWebMenuAccess
    {
        #region Web  
        bool Web_Pages_About { get; set; }
        bool Web_Pages_ContactUS { get; set; }
        bool SpecialProducts { get; set; }
        bool Web_News { get; set; }
        bool Web_PopUP { get; set; }
        bool Web_FileManagement { get; set; }
        bool Web_Peyvandha { get; set; }
        bool Web_Maghale { get; set; }
        bool Web_ContactUS { get; set; }
        bool Web_ContactUS_Namayande { get; set; }
        bool Web_ContactUS_Estekhdam { get; set; }
        bool Web_ContactUS_Shekayat { get; set; }
        bool Sefaarshgir { get; set; }
        /// <summary>
        /// Web is declared last in its group and, like Payamak, has no declared link to the Web_
        /// flags above it.
        /// </summary>
        bool Web { get; set; }
        #endregion

    }

}
