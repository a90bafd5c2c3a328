/*
 * Short-backed list of log kinds, most carrying a Persian display name. Values are explicit and
 * sparse, in bands: documents up to 60, then 102, entities and services from 200 to 235, BioMetric
 * at 999, and unlabelled members from 1000 on. Several late members are aliases that reuse earlier
 * values instead of taking new numbers.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnLog : short
    {
        /// <summary>
        /// None has a single space as its display text, not an empty one.
        /// </summary>
        [PersianName(" ")]
        None = 0,
        /// <summary>
        /// From Reception the values run 1 to 28 without gaps, ending at FileManagement.
        /// </summary>
        [PersianName("سند دریافت")]
        Reception = 1,
        [PersianName("سند پرداخت")]
        Pardakht = 2,
        [PersianName("فاکتور فروش")]
        OrderSell = 3,
        [PersianName("فاکتور خرید")]
        OrderBuy = 4,
        [PersianName("افتتاح حساب")]
        EftetaheHesab = 5,
        [PersianName("برگشت چک مشتریان")]
        CheckAshkhasBargasht = 6,
        [PersianName("فاکتور برگشت از خرید")]
        OrderBackBuy = 7,
        [PersianName("فاکتور برگشت از فروش")]
        OrderBackSell = 8,
        [PersianName("برگشت چک پرداختنی")]
        CheckShakhsiBargasht = 9,
        [PersianName("پیش فاکتور فروش")]
        PishFactor = 10,
        [PersianName("اعلام پرداخت چک پرداختنی")]
        CheckShakhshiElameVosol = 11,
        [PersianName("نقد کردن چک مشتریان")]
        CheckAshkhasNaghdKardan = 12,
        [PersianName("انتقال وجه بین بانک ها")]
        BankBankEnteghal = 13,
        [PersianName("انتقال وجه بین صندوقها")]
        SandoghSandoghEnteghal = 14,
        [PersianName("کسر کارمزد بانک")]
        BankKasreKarmozd = 15,
        [PersianName("واریز نقد به بانک")]
        BankVarizeNaghd = 16,
        [PersianName("واریز سود به بانک")]
        BankVarizeSood = 17,
        [PersianName("برداشت نقد از بانک")]
        BankDaryafteNaghd = 18,
        [PersianName("وصول چک مشتریان")]
        CheckAshkhasVosol = 19,
        [PersianName("تولید")]
        Tolid = 20,
        [PersianName("ضایعات")]
        Zayeat = 21,
        [PersianName("انتقال بین انبارها")]
        EnteghalBeyneAnbar = 22,
        [PersianName("یادداشت")]
        Note = 23,
        [PersianName("انبارگردانی")]
        AnbarGardani = 24,
        [PersianName("لیست توزیع")]
        TozieeList = 25,
        [PersianName("کالای امانی دیگران نزد ما")]
        AmaniVorod = 26,
        [PersianName("کالای امانی ما نزد دیگران")]
        AmaniKhoroj = 27,
        /// <summary>
        /// After FileManagement at 28 the numbering jumps: no member takes 29 or 30, and 33 to 42
        /// stay free before Tolid_Hazine.
        /// </summary>
        [PersianName("سیستم بایگانی فایل")]
        FileManagement = 28,
        /// <summary>
        /// These two members use their own identifiers as display text in place of Persian labels.
        /// </summary>
        [PersianName("Sell_SelectionListCustomer")]
        Sell_SelectionListCustomer = 31,
        [PersianName("Sell_SelectionListBazaryab")]
        Sell_SelectionListBazaryab = 32,
        [PersianName("هزینه های تولید")]
        Tolid_Hazine = 43,
        [PersianName("کالای تولید شده")]
        Tolid_Mahsul = 44,
        [PersianName("مواد اولیه مصرف شده")]
        Tolid_Mavad = 45,
        [PersianName("گزارش فروش لیستی از اشخاص")]
        RPTSellSelectionListCustomer = 46,
        [PersianName("گزارش فروش بازاریاب ها")]
        RPTSellSelectionListVisitor = 47,
        [PersianName("گزارش وضعیت پرسنل")]
        Main = 48,
        [PersianName("اسناد دریافتنی")]
        CheckM = 49,
        /// <summary>
        /// No value is used between Sanad at 50 and CheckSanad at 60, and after 60 the next member
        /// is CheckSh at 102.
        /// </summary>
        [PersianName("سند حسابداری")]
        Sanad = 50,
        [PersianName("سند چکها")]
        CheckSanad = 60,
        [PersianName("اسناد پرداختنی")]
        CheckSh = 102,
        /// <summary>
        /// The entity band starts here at 200 and runs without gaps to WooOrder at 235.
        /// </summary>
        [PersianName("اشخاص")]
        CustomerLog = 200,
        [PersianName("کالاها")]
        ProductLog = 201,
        [PersianName("قفل-اکتیویشین")]
        LkInfo = 202,
        [PersianName("رسید تحویل کالا")]
        Resid = 203,
        [PersianName("عملیات اسناد دریافتنی")]
        ChequeMOperation = 204,
        [PersianName("عملیات اسناد پرداختنی")]
        ChequeShOperation = 205,
        [PersianName("درخواست خرید")]
        OrderPreBuy = 206,
        [PersianName("فرمول تولید")]
        TolidFormula = 207,
        [PersianName("پشتیبانی")]
        Ticket = 208,
        [PersianName("رسید انبار")]
        DepotReceipt = 209,
        [PersianName("حواله انبار")]
        DepotHavale = 210,
        [PersianName("اقساط دریافتنی")]
        AghsatM = 211,
        [PersianName("اقساط پرداختنی")]
        AghsatSh = 212,
        [PersianName("سرنخ های فروش")]
        SarNakh = 213,
        [PersianName("کاربر")]
        User = 214,
        /// <summary>
        /// AghsatMProfit shares its display text with AghsatM at 211, so the Persian label alone
        /// does not tell the two apart.
        /// </summary>
        [PersianName("اقساط دریافتنی")]
        AghsatMProfit = 215,
        [PersianName("صورتحساب")]
        Billing = 216,
        [PersianName("واحد کالا")]
        ProductVahed = 217,
        [PersianName("گروه کالا")]
        ProductGroup = 218,
        [PersianName("حساب تفصیلی")]
        Tafsil = 219,
        [PersianName("حساب معین")]
        Moein = 220,
        [PersianName("حساب کل")]
        Kol = 221,
        [PersianName("گروه اشخاص")]
        CustomerGroup = 222,
        [PersianName("عناوین اشخاص")]
        CustomerTitle = 223,
        [PersianName("گروه تفصیلی")]
        TafsilGroup = 224,
        [PersianName("تعدیل انبار")]
        Evaluation = 225,
        [PersianName("دپارتمان")]
        Department = 226,
        [PersianName("نسخه")]
        Version = 227,
        [PersianName("خط خدمات کاربران")]
        SmsWhite = 228,
        [PersianName("اسلایدر")]
        Post = 229,
        [PersianName("اطلاعیه درون برنامه ای")]
        Notifcation = 230,
        [PersianName("درگاه پرداخت")]
        PaymentGateway = 231,
        [PersianName("قالب پردازش پیامک")]
        SmsParser = 232,
        [PersianName("پیامک")]
        Sms = 233,
        [PersianName("تنظیمات")]
        setting = 234,
        [PersianName("وضعیت سفارش وردپرس")]
        WooOrder = 235,
        /// <summary>
        /// BioMetric sits alone at 999, just below the unlabelled band.
        /// </summary>
        [PersianName("بیومتریک")]
        BioMetric = 999,
        // Members EntityCache callers name.
        Backing = 1000,
        /// <summary>
        /// From Backing at 1000 the unlabelled members run one by one to WarehouseAllocation at
        /// 1014, then Cheque takes 1015.
        /// </summary>
        CHECK_SH = 1001,
        CashierLkInfo = 1002,
        ChequeOperation = 1003,
        Consumption = 1004,
        ConsumptionBack = 1005,
        ConsumptiveReturnPurchase = 1006,
        Lisence = 1007,
        Plugins = 1008,
        ProductReturnPurchase = 1009,
        PurchaseInvoice = 1010,
        SalesInvoice = 1011,
        TransactionReceived = 1012,
        TransactionSenad = 1013,
        WarehouseAllocation = 1014,
        // The history of one received cheque (033 FRMCheck).
        Cheque = 1015,
        // The sections of the log-section picker (033 UcCashierSection): the documents under the names they
        // have above, the rest new.
        [PersianName("سند پرداخت")]
        Payment = Pardakht,
        /// <summary>
        /// PreFactor and the aliases around it add no new values: each equals the earlier member it
        /// names, for example Factor is 3 like OrderSell and FactorBackToKala is 7 like
        /// OrderBackBuy. Enum.ToString and Enum.GetName on such a value may return either name, and
        /// Enum.Parse accepts both, so code that stores names instead of numbers must not rely on
        /// which one comes back.
        /// </summary>
        [PersianName("پیش فاکتور فروش")]
        PreFactor = PishFactor,
        [PersianName("فاکتور فروش")]
        Factor = OrderSell,
        [PersianName("فاکتور خرید")]
        Buy = OrderBuy,
        /// <summary>
        /// Its label differs from OrderBackSell's, though both hold 8.
        /// </summary>
        [PersianName("برگشت از فروش")]
        FactorBackFromCustomer = OrderBackSell,
        [PersianName("برگشت از خرید")]
        FactorBackToKala = OrderBackBuy,
        /// <summary>
        /// Numbering resumes at 1016, right after Cheque, and runs without gaps to 1041.
        /// </summary>
        OtherLogKala = 1016,
        factorBorrowFromCustomer = 1017,
        FactorFromKalaOwner = 1018,
        FactorBuyBack = 1019,
        Cash = 1020,
        Check = 1021,
        CashDesk = 1022,
        POS = 1023,
        OnlinePay = 1024,
        BankTransfer = 1025,
        Indebtedness = 1026,
        chequeCredit = 1027,
        bardasht_read = 1028,
        bardasht_write = 1029,
        bardasht_article = 1030,
        Refah_ReceiveBalance = 1031,
        Refah_SendToBank = 1032,
        Refah_SendToAneer = 1033,
        Refah_SendToMadiriat = 1034,
        Refah_SendToMaskan = 1035,
        Refah_SendToSakht = 1036,
        Refah_PaidBadkarInner = 1037,
        Refah_PaidBadkarOuter = 1038,
        Refah_PaidNazeran = 1039,
        Refah_PaidSabtamlak = 1040,
        /// <summary>
        /// At 1041 this is the highest value; short reaches 32767, so new members have room above
        /// it.
        /// </summary>
        Refah_RecActiveBadkar = 1041,

    }
}
