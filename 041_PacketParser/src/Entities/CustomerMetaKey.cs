using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Key of a customer meta-data row. The number is what is stored in the row's key text; the
    /// Persian name is the label older rows carry instead of a number.
    /// </summary>
    public enum CustomerMetaKey : short
    {
        [PersianName("نامشخص")]
        UnDefined = 0,

        [PersianName("نحوه آشنایی")]
        legalMpComeAsHear = 1,

        [PersianName("شماره حساب 1")]
        bankAccountNumber1 = 2,

        [PersianName("شماره حساب 2")]
        bankAccountNumber2 = 3,

        [PersianName("شماره کارت 1")]
        bankCardNumber1 = 4,

        [PersianName("شماره کارت 2")]
        bankCardNumber2 = 5,

        [PersianName("آدرس 1")]
        address1 = 6,

        [PersianName("آدرس 2")]
        address2 = 7,

        [PersianName("آدرس ذخیره سازی آهنگ زنگ")]
        ringToneLocation = 8,

        [PersianName("آدرس سایت")]
        webSite = 9,

        [PersianName("تاریخ تولد")]
        birthDate = 10,

        [PersianName("تاریخ اعتبار")]
        expireDate = 11,

        [PersianName("تاریخ 3")]
        date3 = 12,

        [PersianName("تاریخ 4")]
        date4 = 13,

        [PersianName("تاریخ 5")]
        date5 = 14,

        [PersianName("دوره ویزیت")]
        VisitPeriod = 15,

        [PersianName("اطلاعات بانکی")]
        bankInfo = 16,

        [PersianName("نام پدر")]
        FatherName = 17,

        [PersianName("شماره شناسنامه")]
        BirthCertificateNumber = 18,

        [PersianName("محل صدور شناسنامه")]
        BirthCertificateLocation = 19,

        [PersianName("محل تولد")]
        BirthLocation = 20,

        [PersianName("تاریخ توقف تبلیغات")]
        StoppedAdvertisingDate = 21,

        [PersianName("تاریخ 1")]
        Date1 = 22,

        [PersianName("تاریخ 2")]
        Date2 = 23,

        [PersianName("پایان دوره ویزیت")]
        VisitingPeriodTo = 24,

        [PersianName("کد شعبه")]
        BranchCode = 25,

        [PersianName("تقویم مناسبت ها")]
        OccasionCalendar = 26,

        [PersianName("نام کاربری")]
        UserName = 27,

        [PersianName("توضیحات")]
        Description = 28,

        [PersianName("مشتریان ویزیت")]
        VisitingCustomers = 29,

        /// <summary>
        /// Other spellings used by callers for the same keys.
        /// </summary>
        [PersianName("آدرس 1")]
        Address1 = address1,

        [PersianName("آدرس 2")]
        Address2 = address2,

        [PersianName("تاریخ تولد")]
        BirthDate = birthDate,

        [PersianName("تاریخ 3")]
        Date3 = date3,

        [PersianName("تاریخ 4")]
        Date4 = date4,

        [PersianName("تاریخ 5")]
        Date5 = date5,

        [PersianName("دوره ویزیت")]
        VisitingPeriod = VisitPeriod,

        [PersianName("اطلاعات بانکی")]
        BankInfo = bankInfo,
        // Members EntityCache callers name.
        CreditDate = 30,
        Fax = 31,
        Mobile = 32,
        Tax_CustomerBrachCode = 33,
        // Keys of the customer entry window (frmCustomerNewMaster).
        [PersianName("کیفیت")]
        Deserve = 34,
        [PersianName("اقتصاد کلان")]
        Macroeconomics = 35,
        [PersianName("استان")]
        Province = 36,
        [PersianName("شهر")]
        City = 37,
        [PersianName("سال تاسیس")]
        Tasis = 38,
        [PersianName("تاریخ سقف اعتبار")]
        LimitFiscal = 39,
        [PersianName("تاریخ مجوز")]
        LicenseDate = 40,
        [PersianName("تاریخ برند برتر")]
        Preferential = 41,
        [PersianName("تاریخ ویژه")]
        VIP = 42,
        [PersianName("شناسه ملی")]
        NationalId = 43,
        [PersianName("دوره ویزیت (روز)")]
        VisitPriod = 44,
        // The quick person entry's (033 frmCustomerQuick) name of the birth date.
        [PersianName("تاریخ تولد")]
        TavalodDate = birthDate,
        // Keys of the person window FrmCustomerNew (033); its meta boxes share frmCustomerNewMaster's keys where the control is the same.
        [PersianName("ساعت شروع کار مغازه")]
        ساعت_شروع_کار_مغازه = 45,
        [PersianName("متا رشته 2")]
        Rstr2 = 46,
        [PersianName("متا رشته 3")]
        Rstr3 = 47,
        [PersianName("متا رشته 4")]
        Rstr4 = 48,
        [PersianName("متا رشته 5")]
        Rstr5 = 49,
        [PersianName("توضیحات مذاکره")]
        BartarafTozihat = 50,

    }
}
