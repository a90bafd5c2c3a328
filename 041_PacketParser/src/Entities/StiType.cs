using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Report layout a printed report is built from.
    /// </summary>
    public enum StiType : short
    {
        [PersianName("فاکتور")]
        Factor = 0,

        [PersianName("سند حسابداری بزرگ")]
        SanadLarge = 1,

        [PersianName("سند حسابداری کوچک")]
        SanadSmall = 2,

        [PersianName("دفتر روزنامه")]
        DailyMali = 3,

        [PersianName("اسناد دائم تفصیلی")]
        SenadDaemiTafsili = 4,

        [PersianName("مانده حساب به تاریخ و مبلغ")]
        DaemHesabDateAmount = 5,

        [PersianName("لیست نهایی")]
        FinalList = 6,

        [PersianName("لیست نهایی چک ها")]
        FinalListCheque = 7,

        [PersianName("چک دریافتی")]
        CheckM = 8,

        [PersianName("چک پرداختی")]
        CheckSh = 9,

        [PersianName("حواله انتقال بین انبار")]
        EnteghalPrint = 10,

        [PersianName("انبارگردانی")]
        AnbarGardani = 11,

        [PersianName("اقساط ماهانه و قرارداد")]
        MonthSaveAndContract = 12,

        [PersianName("یادداشت")]
        Note = 13,

        [PersianName("رسید")]
        Resid = 14,

        [PersianName("تولید")]
        Tolid = 15,
        // Layouts the report forms name (033).
        AccountingGroup = 16,
        Bank = 17,
        Barcode24 = 18,
        Barcode30 = 19,
        Barcode65 = 20,
        BedehiTalabNew = 21,
        CarSalesInvoice = 22,
        CheckMonthly = 23,
        ChequeGest = 24,
        CouponBarcode24 = 25,
        CouponBarcode30 = 26,
        CouponBarcode65 = 27,
        FactorForoshEngDesigned = 28,
        FactorForoshFarsiDesigned = 29,
        FactorTankhah = 30,
        GardeshHesab = 31,
        GardeshTafsil = 32,
        HavalehFaktor = 33,
        InventoryList = 34,
        InvoicSales = 35,
        InvoicSalesRet = 36,
        InvoiceSoldToAnElection = 37,
        KharidFaktor = 38,
        MabadiFaktor = 39,
        PishFactor = 40,
        PishFactorTaeliFarsi = 41,
        PishFferoushEngDesigned = 42,
        PrdSelectionPrint = 43,
        Sanad_Kol = 44,
        Sanad_KolMoein = 45,
        Sanad_KolTajmil = 46,
        SellFactorNoVatNoCashier = 47,
        SellFactorVatNoCashier = 48,
        SellRasoidNoVat = 49,
        SellRasoidVat = 50,
        SellReceiptForm1 = 51,
        SellReceiptForm2 = 52,
        SellReceiptForm3 = 53,
        SellReceiptSalesContract = 54,
        SellReceiptSalesVoucher = 55,
        SodoorFaktor = 56,
        SoodMahane = 57,
        SpecialPointOfProduct = 58,
        TaghsimNobatKharid = 59,
        Tajmee_Tafsili_Sorthaye_Mali = 60,
        TozieeListTasvieReport = 61,
        // The production window's print (033 Tolid) and the stock count's print (033 AnbarGardani).
        Production = 62,
        AnbarGrdan = 63,
        // The cheque leaf the cheque printer (035 CheckPrint) prints: date, amount, payee and national code.
        CHECKPRINT = 64,
        // The form handed to the bank with the received cheques assigned to it (033 FRMDesignChMain).
        ChequeVagozari = 65,
        // The customers' sums of sales and purchases between two dates (033 FRMSumCustomer).
        SumCustomer = 66,
    }
}
