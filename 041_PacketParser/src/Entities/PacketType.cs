/*
 * Numbers packet kinds. Most members carry a PersianName label, some in Persian and some repeating
 * the member name; the 29 members from CashierLog on have none. Values come in blocks: implicit 0
 * to 73 for the general and attendance kinds, explicit 80 to 99, 128 and 129, and 200 to 225, then
 * implicit again from 226 to 254. Checked member by member, no two share a value.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

/// <summary>
/// With no backing type given the values are int, and an unset field holds 0, which is none.
/// </summary>
public enum PacketType
{
    [PersianName("نامشخص")]
    none,

    [PersianName("خطا")]
    ErrorHandler,

    [PersianName("لاگین")]
    Login,

    [PersianName("کالا")]
    Product,

    [PersianName("اشخاص")]
    Customer,

    [PersianName("فاکتور")]
    PishFactor,

    [PersianName("دریافت")]
    Reception,

    [PersianName("پرداخت")]
    Pardakht,

    [PersianName("ErrorHandleSum")]
    ErrorHandleSum,

    [PersianName("فایل")]
    File,

    [PersianName("گروه کالا")]
    ProductGroup,

    [PersianName("گروه اشخاص")]
    CustomerGroup,

    [PersianName("عنوان اشخاص")]
    CustomerTitle,

    [PersianName("حساب ها")]
    HesabTree,

    [PersianName("انبار")]
    Depot,

    [PersianName("جی پی اس")]
    GPS,

    [PersianName("موجودی کالا")]
    PrdAnbarRelation,

    [PersianName("تنظیمات")]
    ApplicationSetting,

    [PersianName("واحد کالا")]
    ProductVahed,

    [PersianName("سینک")]
    Sync,

    [PersianName("تماس با ما")]
    ContactUs,

    [PersianName("اخبار")]
    News,

    [PersianName("گردش تفصیل")]
    GardeshTafsili,

    [PersianName("هایپر لینک")]
    HyperLink,

    [PersianName("ناتیفیکیشن")]
    Notification,

    [PersianName("Send2Friend")]
    Send2Friend,

    [PersianName("کاربر حسابداری")]
    UserAcc,

    [PersianName("گردش حساب")]
    GardeshHesab,

    [PersianName("دلیوری")]
    Delivery,

    [PersianName("پیام تلگرامی")]
    TelegramMessage,

    [PersianName("Script")]
    Script,

    [PersianName("Packet")]
    Packet,

    [PersianName("بارکد")]
    Barcode,

    [PersianName("آدرس مشتری")]
    CustomerAddress,

    [PersianName("ExecuteQuery")]
    ExecuteQuery,

    [PersianName("تیکت")]
    Ticket,

    [PersianName("اقلام تیکت")]
    TicketDet,

    [PersianName("TicketPart")]
    TicketPart,

    [PersianName("TicketStatus")]
    TicketStatus,

    /// <summary>
    /// Desc ends the first implicit run at 39. Adding or removing a member anywhere above shifts
    /// every value from here through 73.
    /// </summary>
    [PersianName("شرح آماده")]
    Desc,

    #region حضور-غیاب  

    /// <summary>
    /// The attendance kinds continue the count without explicit values, from 40 here to 73 at
    /// AttendanceUserAttendance.
    /// </summary>
    [PersianName("AttendanceBank")]
    AttendanceBank,

    [PersianName("AttendanceBankHesabType")]
    AttendanceBankHesabType,

    [PersianName("AttendanceBaseYearsSalary")]
    AttendanceBaseYearsSalary,

    [PersianName("AttendanceGharardad")]
    AttendanceGharardad,

    [PersianName("AttendanceGroupSanavat")]
    AttendanceGroupSanavat,

    [PersianName("AttendancePerEisar")]
    AttendancePerEisar,

    [PersianName("AttendancePerKhedmat")]
    AttendancePerKhedmat,

    [PersianName("AttendancePerKhedmatPlace")]
    AttendancePerKhedmatPlace,

    [PersianName("AttendancePerPart")]
    AttendancePerPart,

    [PersianName("AttendancePerSalaryType")]
    AttendancePerSalaryType,

    [PersianName("AttendancePerTypeEstekhdam")]
    AttendancePerTypeEstekhdam,

    [PersianName("AttendancePerWorkTitle")]
    AttendancePerWorkTitle,

    [PersianName("AttendancePerson")]
    AttendancePerson,

    [PersianName("AttendancePersonGroup")]
    AttendancePersonGroup,

    [PersianName("AttendancePersonTitle")]
    AttendancePersonTitle,

    [PersianName("AttendanceAttSanad")]
    AttendanceAttSanad,

    [PersianName("AttendanceShiftCodeing")]
    AttendanceShiftCodeing,

    [PersianName("AttendanceShiftDet")]
    AttendanceShiftDet,

    [PersianName("AttendanceShiftProgrammableDet")]
    AttendanceShiftProgrammableDet,

    [PersianName("AttendanceShiftMain")]
    AttendanceShiftMain,

    [PersianName("AttendanceCompany")]
    AttendanceCompany,

    [PersianName("AttendanceHoliday")]
    AttendanceHoliday,

    [PersianName("AttendanceRptGen")]
    AttendanceRptGen,

    [PersianName("AttendanceRptGenDet")]
    AttendanceRptGenDet,

    [PersianName("AttendanceAgreedDeduction")]
    AttendanceAgreedDeduction,

    [PersianName("AttendanceFish")]
    AttendanceFish,

    [PersianName("AttBenefitsDeductions")]
    AttBenefitsDeductions,

    [PersianName("AttendanceTaxTable")]
    AttendanceTaxTable,

    [PersianName("AttendanceAttTaradodDet")]
    AttendanceAttTaradodDet,

    [PersianName("AttendanceLogOnPersonel")]
    AttendanceLogOnPersonel,

    [PersianName("AttendanceMorakhasidaily")]
    AttendanceMorakhasidaily,

    [PersianName("AttendanceMorakhasiCodeing")]
    AttendanceMorakhasiCodeing,

    [PersianName("AttendanceLogUsers")]
    AttendanceLogUsers,

    [PersianName("AttendanceUserAttendance")]
    AttendanceUserAttendance,
    #endregion حضور-غیاب  

    /// <summary>
    /// Visit restarts the count at 80, so 74 to 79 have no member. Adding seven or more members
    /// above would push the last implicit value to 80 or beyond and give a second 80.
    /// </summary>
    [PersianName("ویزیت")]
    Visit = 80,

    [PersianName("اقساط اشخاص")]
    AghsatAshkhas = 81,

    [PersianName("اقساط شخصی")]
    AghsatShakhsi = 82,

    [PersianName("مودم")]
    Modem = 83,

    /// <summary>
    /// 84 is skipped. ViewCheckM is 85 here but 42 in LogPartEnum, so casting a number from one
    /// enum to the other lands on a different member.
    /// </summary>
    [PersianName("چک اشخاص")]
    ViewCheckM = 85,

    [PersianName("چک شخصی")]
    ViewCheckSh = 86,

    [PersianName("سطوح تفصیل")]
    TafsilGroup = 87,

    [PersianName("تماس ها")]
    CallingLog = 88,

    [PersianName("آخرین قیمت فاکتور")]
    LastPrice = 89,

    /// <summary>
    /// The two attendance log kinds sit at 90 and 91, outside the attendance run of 40 to 73.
    /// </summary>
    [PersianName("AttendanceLogOnAdmin")]
    AttendanceLogOnAdmin = 90,

    [PersianName("AttendanceLogOnAlarm")]
    AttendanceLogOnAlarm = 91,

    [PersianName("حساب کل")]
    Kol = 92,

    [PersianName("حساب معین")]
    Moein = 93,

    [PersianName("حساب تفصیل")]
    Tafsil = 94,

    [PersianName("WebProductAttribute")]
    WebProductAttribute = 95,

    [PersianName("لاگ کاربر")]
    UserLog = 96,

    [PersianName("انبارگردانی")]
    PrdAnbarGardani = 97,

    [PersianName("سند")]
    Sanad = 98,

    [PersianName("انتقال کالا بین انبارها")]
    DepEnteghal = 99,

    /// <summary>
    /// The explicit values jump from 99 to 200. Of 100 to 199, only 128 and 129 are used, by Hall
    /// and Placement below.
    /// </summary>
    [PersianName("گزارش وضعیت سند")]
    SanadStatusReport = 200,

    [PersianName("منطقه ویزیتور")]
    VisitorArea = 201,

    [PersianName("همگام سازی موجودیت")]
    WebEntitySync = 202,

    /// <summary>
    /// WebEntitySync 202 and TaxLogin 203 continue the 200 run one by one from SanadStatusReport.
    /// </summary>
    [PersianName("ورود به سامانه مودیان")]
    TaxLogin = 203,

    [PersianName("گروه اقساط")]
    AghsatMGroup = 204,

    [PersianName("دپارتمان حضور و غیاب")]
    AttDepartment = 205,

    [PersianName("پرسنل ثبت شده در دستگاه حضور و غیاب")]
    AttendanceDeviceLogOnPersonel = 206,

    [PersianName("اطلاعات بیومتریک")]
    BioMetric = 207,

    [PersianName("ثبت بیومتریک در دستگاه")]
    BioWriteMetric = 208,

    [PersianName("نقش مشتری")]
    CustomerRole = 209,

    /// <summary>
    /// Hall takes 128 although it is declared among the 200s, so 210 is left without a member.
    /// </summary>
    [PersianName("سالن")]
    Hall = 128,

    [PersianName("اطلاعات قفل")]
    LkInfo = 211,

    /// <summary>
    /// Placement takes 129, so 212 has no member and ProductPriceLevel resumes at 213.
    /// </summary>
    [PersianName("میز")]
    Placement = 129,

    [PersianName("سطح قیمت کالا")]
    ProductPriceLevel = 213,

    [PersianName("مالیات")]
    Tax = 214,

    [PersianName("استعلام کد اقتصادی در سامانه مودیان")]
    TaxEconomicCodeState = 215,

    [PersianName("صورت حساب های سامانه مودیان")]
    Taxes = 216,

    [PersianName("مانده حساب")]
    Account = 217,

    [PersianName("عملیات چک دریافتنی")]
    ChequeMOperation = 218,

    [PersianName("عملیات چک پرداختنی")]
    ChequeShOperation = 219,

    [PersianName("مرخصی پرسنل")]
    AttPersonLeave = 220,

    [PersianName("کوپن تخفیف")]
    DiscountCoupon = 221,

    [PersianName("نحوه آشنایی")]
    IntroductionMethod = 222,

    [PersianName("یادداشت")]
    Note = 223,

    [PersianName("سریال کالا")]
    Serials = 224,

    /// <summary>
    /// TalaVaArz is the last explicit value. The unlabelled members after it count on from 226, so
    /// changing 225 shifts all of them.
    /// </summary>
    [PersianName("طلا و ارز")]
    TalaVaArz = 225,
    // Members the main server (Server.Core) names.
    CashierLog,
    /// <summary>
    /// CusGroup is 227, and each following member adds one, up to WebTaxOrderLog at 251.
    /// </summary>
    CusGroup,
    DataTransferToServer,
    DepartmentEngheal,
    Dsc,
    EntityPacket,
    FromAghsatShakhsi,
    IncomingFromClient,
    InputWebOrderRequest,
    KTSAP,
    PacketDeliver,
    Read,
    Req_Save_PrdAnbarGardani,
    Save,
    SaveRequest,
    Second_News,
    SendResponse,
    TaxClass,
    UpdateThenRetrive,
    UserAccountAddOrUpdateOrDeleteRequest,
    WEBGPSOBJECT_SAVE,
    WebApplicationSetting,
    WebContactUs,
    WebFileInfo,
    WebSanadPrint,
    WebTaxOrderLog,
    // The sync of a department's product attributes that the web-shop sync (044 SharedWpApi) sends on to the shop.
    WebSync,
    // Kinds only the main server's connection (044 ClsConnectionData) names: a user's own packet (traced when
    // received) and the older product kind its shop send passes over.
    UserPacket,
    /// <summary>
    /// Kala is the last member at 254, after WebSync at 252 and UserPacket at 253.
    /// </summary>
    Kala
}
