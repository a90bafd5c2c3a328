using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Kind of a detail account (tafsil): persons, banks, cash boxes, expenses, withdrawals or
    /// others. All is the "no filter" value used by searches and is the default.
    /// </summary>
    public enum HesabType : short
    {
        [PersianName("همه")]
        All = 0,

        [PersianName("اشخاص")]
        Customers = 1,

        [PersianName("بانک")]
        Bank = 2,

        [PersianName("صندوق")]
        Sandogh = 3,

        [PersianName("هزینه")]
        Hazine = 4,

        [PersianName("برداشت")]
        Bardasht = 5,

        [PersianName("سایر")]
        Other = 6,

        /// <summary>
        /// Other spellings used by callers for the same kinds.
        /// </summary>
        [PersianName("اشخاص")]
        Customer = Customers,

        [PersianName("صندوق")]
        Sandouq = Sandogh,
        // Members EntityCache callers name.
        CheckVagozar = 7,
        GhostHType = 8,
        Khazane = 9,
        LoanTafsil = 10,
        None = 11,
        WarrantyTafsil = 12,
        // Heading accounts (سرفصل‌ها): the detail accounts of the Others group that CodingHesab creates.
        [PersianName("سرفصل ها")]
        Sarfaslha = 13,
        // A detail account standing for a ledger (Moein) account, as version-5 payments create.
        Moein = 14,
        // Payment-list filters that add no party-type condition (all payers, all receivers).
        HIRE_PAYER = 15,
        HIRE_RECEVIER = 16,
        // Trade-profit detail accounts (سود بازرگانی), edited like expense accounts (FRMTafsilErrors).
        [PersianName("سود بازرگانی")]
        SodBazargani = 17,
        // Quick-access accounts, edited like expense accounts (033 FRMCheck payee info).
        QuickAccess = 18,
        // The bank and cash kinds under the names the account-turnover report (033 FRMRPTGardeshPerson) uses.
        BankDetail = Bank,
        Cash = Sandogh,
        // The kinds by which the main server (050 ClsHesabtree) looks an account up by the id the other side gives:
        // a customer's or a bank's ledger (Moein) account, an account by its code, a ledger account by its code.
        MoeinMoshtari = 19,
        MoeinBank = 20,
        Code = 21,
        MoeinCode = 22,
        Moeen = Moein,
    }
}
