using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
namespace PacketParser.Entities
{
    public enum ENUMCheck
    {
        [PersianName("موجود")]
        Mojod = 1,
        [PersianName("برگشتی")]
        bargashti = 2,
        [PersianName("خرج شده")]
        kharjshode = 3,
        [PersianName("واگذار شده")]
        vagozarshode = 4,
        [PersianName("نقد شده")]
        naghdshode = 5,
        [PersianName("باطل شده")]
        batelshode = 6,
        [PersianName("وصول شده")]
        vosolshode = 7
    }

    public enum EnDaftarRoznameReportType
    {
        None,
        Tajmiee,
        Tajmiee_Days,
        Tajmiee_Month
    }

    public enum EnTelegramType : short
    {

        UserName,
        Chanel,
        Mobile,

    }

    public enum EnPushNotificationType : short
    {
        News,
        Bug,
        Warning,
        UpdateVersion,
        Monasbat,
        All
    }

    public enum EnLoginResult : short
    {
        [PersianName("نامشخص")]
        Unknown,
        [PersianName("موفقیت")]
        Success,
        [PersianName("منقضی شدن کاربر")]
        UserExpired,
        [PersianName("منقضی شدن دپارتمان")]
        DepartmentExpired,
        [PersianName("استفاده مشترک از یک کلید تبادل")]
        Duplicate,
        [PersianName("خطای ورود نام کاربری یا کلمه عبور")]
        NotExists,
        [PersianName("دپارتمان تایید نشده")]
        DepartmentNotVerified,
        [PersianName("زمان لاگین از حداکثر تاخیر مجاز بیشتر شده")]
        TimeOut,
        [PersianName("درخواست بیش از حد به سرور(بلاک شدن)")]
        RequestCountExceeded,
        [PersianName("عدم تطابق")]
        SourceMismatch,
        [PersianName("لغو درخواست")]
        LoginCanceled,
        [PersianName("خطای ورود نام کاربری یا کلمه عبور مشتری")]
        CustomerNotExists,
        [PersianName("عدم ارتباط کاربر وب سرویس به کاربر حسابداری")]
        AccountingUserNotAssigned,
        [PersianName("کاربر حذف شده")]
        UserDeleted,
        [PersianName("دپارتمان حذف شده")]
        DepartmentDeleted,

        [PersianName("خطای داخلی سرور")]
        ServerError,
        [PersianName("خطای داخلی کلاینت")]
        ClientError,
        [PersianName("عدم ارتباط با سرور")]
        ConnectFailed,
        [PersianName("ثبت یک کلید تبادل برای از یک نرم افزار حسابداری")]
        DbGuidMisMatch,
        [PersianName("تنظیمات پارامتر های وب سرویس خطا دارد")]
        WebServiceParametersMismatch,
        [PersianName("خطای داخلی برنامه")]
        ApplicationError,

        [PersianName("قطع ارتباط")]
        Connection_Disconnected

    }


    public enum EnBedehiTalabType
    {
        CheckM = 1,
        CheckSh,
        AghsatM,
        AghsatSh
    }

    public enum EnCallingsLogSt
    {
        [PersianName("None")]
        None = 0,
        [PersianName("Pending")]
        Pending = 1,
        [PersianName("Close")]
        Close = 2
    }
    public enum ENUMCustomerRESULT
    {
        Success = 1,
        Failur = 2
    }

    public enum ENUMCustomerPosition
    {
        StartOfString,
        MidleOfString,
        EndOfString,
        Equel
    }
    public enum ENUMCustomerField
    {
        Family,
        Name,
        Tel,
        Mob,
        Address,
        All
    }
    public enum EnSanadType : short
    {
        [PersianName("نامشخص")]
        none,
        [PersianName("سند دریافت")]
        Reception,
        [PersianName("سند پرداخت")]
        Pardakht,
        [PersianName("فاکتور فروش")]
        OrderSell,
        [PersianName("فاکتور خرید")]
        OrderBuy,
        [PersianName("افتتاح حساب")]
        EftetaheHesab,
        [PersianName("فاکتور برگشت از خرید")]
        OrderBackBuy,
        [PersianName("فاکتور برگشت از فروش")]
        OrderBackSell,
        [PersianName("انتقال وجه بین بانکها")]
        BankBankEnteghal,
        [PersianName("انتقال وجه بین صندوقها")]
        SandoghSandoghEnteghal,
        [PersianName("کسر کارمزد از بانک")]
        BankKasreKarmozd,
        [PersianName("واریز نقد به بانک")]
        BankVarizeNaghd,
        [PersianName("واریز سود به بانک")]
        BankVarizeSood,
        [PersianName("دریافت وجه نقد از بانک")]
        BankDaryafteNaghd,
        [PersianName("پیش فاکتور")]
        PishFactor,
        [PersianName("رسید تولید")]
        Tolid,
        [PersianName("فاکتور ضایعات")]
        Zayeat,
        [PersianName("انتقال کالا بین انبارها")]
        enteghalBeyneAnbar,
        [PersianName("چک دریافتنی")]
        CheckM = 60,
        /// <summary>
        /// Members without an explicit value count on from the previous member, so
        /// none..enteghalBeyneAnbar are 0..17; CheckM = 60, then 34, 35, 50 and 51 are fixed values
        /// and must not collide with that implicit run. Inserting a member before
        /// enteghalBeyneAnbar shifts every later implicit value, so stored or transmitted codes
        /// would change meaning.
        /// </summary>
        [PersianName("برگشت چک شخصی")]
        CheckShakhsiBargasht = 34,
        [PersianName("اعلام وصول چک شخصی")]
        CheckShakhshiElameVosol = 35,
        [PersianName("سند حسابداری")]
        ManualSanad = 50,
        [PersianName("ورود و خروج کاربر")]
        Main = 51
    }

    public enum EnCustomerFields : short
    {
        Code,
        Family,
        Name,
        Tel,
        Mob,
        Address,
        Name_Family_Code,
        All
    }

    public enum EnPosition : short
    {
        StartWith,
        EndWith,
        AsSame,
        Contains
    }

    public enum EnGpsActivity : short
    {
        None,
        IN_VEHICLE,
        ON_FOOT,
        RUNNING,
        WALKING,
        ON_BICYCLE,
        STILL
    }

    public enum ENSource : short
    {
        [PersianName("نامشخص")]
        [TelegramName("#None")]
        None,
        [PersianName("حسابداری")]
        [TelegramName("💰💰#Accounting💰💰")]
        Accounting,
        [PersianName("اندروید")]
        [TelegramName("#Android")]
        Android,
        [PersianName("حسابداری شعب")]
        [TelegramName("🏪🏦#Baje🏪🏦")]
        Baje,
        [PersianName("مدیریت خطاها")]
        [TelegramName("#ErrorHandlerProgrammerApp")]
        ErrorHandlerProgrammerApp,
        [PersianName("حضور و غیاب")]
        [TelegramName("🕰🕰#TimeAttendance🕰🕰")]
        TimeAttendance,
        [PersianName("ارسال داده ها به هاست")]
        [TelegramName("🏓🏓#PelroTec🏓🏓")]
        PelroTec,
        [PersianName("مدیریت دپارتمان")]
        [TelegramName("⛑⛑#Department⛑⛑")]
        Department,
        [PersianName("پیامک اینترنتی")]
        [TelegramName("#PayamakWeb")]
        PayamakWeb,
        [PersianName("پیامک سیم کارتی")]
        [TelegramName("#PayamakGSM")]
        PayamakGSM,
        [PersianName("فراخوان صوتی")]
        [TelegramName("#FarakhaneSoti")]
        FarakhaneSoti,
        [PersianName("صفر کردن شماره فیش")]
        [TelegramName("#ZeroFishNO")]
        ZeroFishNO,
        [PersianName("ترازو")]
        [TelegramName("⚖️⚖️#ScaleDal⚖️⚖️")]
        ScaleDal,
        [PersianName("چک پرینت")]
        [TelegramName("#ChekPrint")]
        ChekPrint,
        [PersianName("متفرقه")]
        [TelegramName("#Other")]
        Other,
        [PersianName("سرور TCP")]
        [TelegramName("#ServerTCP")]
        ServerTCP,
        [PersianName("اسکرپر")]
        [TelegramName("#WebScrapper")]
        WebScrapper,
        [PersianName("پشتیبانگیری اینترنتی")]
        [TelegramName("🅱️🅱️#NPBackupService🅱️🅱️")]
        NPBackupService,
        [PersianName("مودم کالر آی دی")]
        [TelegramName("#ModemCallerId")]
        ModemCallerId,
        [PersianName("وبسایت")]
        [TelegramName("👻👻#WebSite👻👻")]
        WebSite,
        [PersianName("حساب یار اندروید")]
        [TelegramName("📲📲#Android_HesabYar📲📲")]
        Android_HesabYar,
        [PersianName("سفارشگیر اندروید")]
        [TelegramName("📱👨‍#Android_SefareshGir👨📱")]
        Android_SefareshGir,
        [PersianName("BMS")]
        [TelegramName("#Android_BMS")]
        Android_BMS,
        [PersianName("پیامک")]
        [TelegramName("✉️📩#PayamakUI✉️📩")]
        PayamakUI,
        [PersianName("حساب یار ios")]
        [TelegramName("#IOS_HesabYar")]
        IOS_HesabYar,
        [PersianName("IOS سفارشگیر")]
        [TelegramName("#IOS_SefareshGir")]
        IOS_SefareshGir,
        [PersianName("بروزرسانی اینترنتی")]
        [TelegramName("😍😍#InternetUpdater😍😍")]
        InternetUpdater,
        [PersianName("وب سرویس")]
        [TelegramName("🌐🌐#WebService🌐🌐")]
        WebService,
        [PersianName("برنامه نویس")]
        [TelegramName("#Programmer")]
        Programmer,
        [PersianName("قالب پرینت اندروید")]
        [TelegramName("#PrintLayout")]
        PrintLayout,
        [PersianName("وب سرویس قدیمی واقع در old.vendorsite.example")]
        [TelegramName("#WebService_oldOnTelvebexP")]
        WebService_oldOnTelvebexP,
        [PersianName("سرویس مدیریت قفل")]
        [TelegramName("#LKService")]
        LKService,
        [PersianName("حضور و غیاب موبایل")]
        [TelegramName("#AttendanceMobile")]
        AttendanceMobile,
        [PersianName("حضور و غیاب وب سایت")]
        [TelegramName("#AttendanceWebsite")]
        AttendanceWebsite,

        [PersianName("ثبت آگهی")]
        [TelegramName("#Advertise")]
        Advertise = 35,
        [PersianName("سایت وردپرس")]
        [TelegramName("#WebsiteWordPress")]
        WebsiteWordPress,
        [PersianName("خطایابی وردپرس")]
        [TelegramName("#WordPressDebug")]
        WordPressDebug,
        [PersianName("CallerIdWindowsService")]
        [TelegramName("☎️☎️#CallerIdWindowsService☎️☎️")]
        CallerIdWindowsService = 38,
        [PersianName("GaltemexWebSiteApi")]
        [TelegramName("📩📩#GaltemexWebSiteApi📩📩")]
        GaltemexWebSiteApi,
        [PersianName("PictureUploader")]
        [TelegramName("#PictureUploader")]
        PictureUploader = 41,
        [PersianName("ارسال پیام در تلگرام")]
        [TelegramName("#SendMessageTelegram")]
        SendMessageTelegram,
        [PersianName("وب سایت کور کش api")]
        [TelegramName("#WebSiteCacheCore")]
        WebSiteCacheCore,
        [PersianName("وب سرویس کور")]
        [TelegramName("🌍🌍#WebServiceCore🌍🌍")]
        WebServiceCore,
        [PersianName("پورتال CRM")]
        [TelegramName("🎊🎊#CrmPortal🎊🎊")]
        CrmPortal,
        [PersianName("سرویس های وبی")]
        [TelegramName("🌍🌍#RestApi🌍🌍")]
        RestApi,
        [PersianName("نمایشگر مبلغ")]
        [TelegramName("🌍🌍#CustomerDisplay🌍🌍")]
        CustomerDisplay,
        [PersianName("میکروسرویس گزارش خطا")]
        [TelegramName("#میکروسرویس گزارش خطا")]
        MicroserviceErrorReporting,
        Microservice_ErrorReporting,
        [PersianName("فعالسازی")]
        [TelegramName("#Activation")]
        Activation,
        [PersianName("پورتال GPS")]
        [TelegramName("#GpsPortal")]
        GpsPortal,
        TaxService,
        RestApiAtt,
        AccountingPortal
    }
    public enum EnumConnectionType : short
    {
        None = 0,
        ParsianBitellSerial = 1,
        MelbezaTCP = 2,
        SamanKishTCP = 4,
        MabnaCart = 5,
        AsanPardakht = 6,
        BehPardakhtTCPV3 = 7,
    }

    public enum EnumNotification : short
    {
        [PersianName("نامشخص")]
        None,
        [PersianName("از دست رفته")]
        MissedCall,
        [PersianName("res2")]
        res2,
        [PersianName("زنگ خوردن")]
        IncommingCall,
        [PersianName("در جریان")]
        ConversationStarted,
        [PersianName("پایان یافته")]
        ConversationFinished,
        [PersianName("res1")]
        res1,
        [PersianName("برقراری ارتباط با مودم")]
        Connected = 8,
        [PersianName("قطع ارتباط از با مودم")]
        Disconnected,
        [PersianName("قطع ارتباط خط متصل")]
        LineDisconnect,
        [PersianName("حذف شده")]
        Deleted
    }

    public enum EncryptionType
    {
        None,
        Custom
    }
    public enum EnCheckPrintCallerForm : short
    {
        FrmCheck = 1,
        FrmVagozar = 2,
        FrmVariz = 3,
        FrmBardasht = 4
    }
    public enum EnGroup : short
    {
        [PersianName("None")]
        None = 1,
        [PersianName("Connection")]
        Connection = 0,
        [PersianName("Order")]
        Order = 2,
        [PersianName("CalleId")]
        CalleId = 3,
        [PersianName("Gps")]
        Gps = 4,
        [PersianName("Product")]
        Product = 5,
        [PersianName("Lk")]
        Lk = 6,
        [PersianName("Backup")]
        Backup = 7,

        [PersianName("Exception")]
        Exception = 8,
        [PersianName("InternetUpdater")]
        InternetUpdater = 9,
        [PersianName("Sell")]
        Sell = 10,
        /// <summary>
        /// Customer shares the display label "Sell" with the Sell member, so a reverse lookup from
        /// label to value cannot tell the two apart.
        /// </summary>
        [PersianName("Sell")]
        Customer = 11,
        [PersianName("scaleTcp")]
        scaleTcp = 12,
        [PersianName("File")]
        File = 13,
        [PersianName("SqlContextMonitor")]
        SqlContextMonitor = 14,
        [PersianName("Trace")]
        Trace = 15,
        [PersianName("Debug")]
        Debug = 16,
        [PersianName("Warning")]
        Warning = 17,
        [PersianName("Information")]
        Information = 18,
        [PersianName("Reception")]
        Reception = 19

    }

    public enum EnPriceType : short
    {
        [PersianName("پیش فرض")]
        none,
        [PersianName("سطح فروش یک")]
        sell1,
        [PersianName("سطح فروش دو")]
        sell2,
        [PersianName("سطح فروش سه")]
        sell3,
        [PersianName("سطح فروش چهار")]
        sell4,
        [PersianName("سطح فروش پنج")]
        sell5,
        [PersianName("سطح فروش شش")]
        sell6,
        [PersianName("سطح فروش هفت")]
        sell7,
        [PersianName("سطح فروش هشت")]
        sell8,
        [PersianName("آخرین فروش به تمام مشتریان")]
        LastSellToAll,
        [PersianName("آخرین فروش به این مشتری")]
        LastSellToCus,
        [PersianName("آخرین خرید از همه مشتریان")]
        BuyLastFromAll,
        [PersianName("آخرین خرید از مشتری")]
        BuyLastFromCus,
        [PersianName("فی ابتدای دوره")]
        Avale2re,
        [PersianName("میانگین خرید")]
        BuyAverage,
        [PersianName("سطح خرید یک")]
        Buy1,
        [PersianName("سطح خرید دو")]
        Buy2,
        [PersianName("سطح خرید سه")]
        Buy3,
        [PersianName("ثبت شده در آخرین ویرایش")]
        CurrentSaved
    };

    public enum EnProductType : short
    {
        [PersianName("کالاها")]
        Product,
        [PersianName("خدمات")]
        Service,
        [PersianName("None")]
        None = 100
    }
    public enum EnPartDate
    {
        [PersianName("سال")]
        Year = 1,
        [PersianName("ماه")]
        Mounth = 2,
        [PersianName("روز")]
        Day = 3
    }
    public enum EnBackUpStatus : short
    {
        [PersianName("موفق")]
        Success,
        [PersianName("خطا")]
        Error,
        [PersianName("درحال انجام")]
        Pending
    }

    public enum EnBackUpType : short
    {
        [PersianName("پشتیبان گیری")]
        BackUp,
        [PersianName("بازیابی پشتیبان")]
        Restore
    }

    public enum EnReportGeneratorFilterType : short
    {
        [PersianName("نا مشخص")]
        None = 0,
        [PersianName("تاریخ")]
        Date = 1,
        [PersianName("شماره")]
        Number = 2,
        [PersianName("کالا")]
        Product = 3,
        [PersianName("گروه کالا")]
        ProductGroup = 4,
        [PersianName("لیست انتخابی کالاها")]
        ProductList = 5,
        [PersianName("طرف حساب")]
        Customer = 6,
        [PersianName("گروه اشخاص")]
        CustomerGroup = 7,
        [PersianName("لیست انتخابی اشخاص")]
        CustomerList = 8,
        [PersianName("کاربر")]
        User = 9,
        [PersianName("انبار")]
        Depot = 10,
        [PersianName("مبلغ")]
        Price = 11,
        [PersianName("مبلغ بدهکار")]
        DebitPrice = 12,
        [PersianName("مبلغ بستانکار")]
        CreditPrice = 13,
        [PersianName("شرح سند")]
        SanadDesc = 14,
        [PersianName("کد تفصیل")]
        TafsilCode = 15,
        [PersianName("کد معین")]
        MoeinCode = 16,
        [PersianName("کد کل")]
        KolCode = 17,
        [PersianName("سریال")]
        Serial = 18,
        [PersianName("کد گارانتی")]
        Garanti = 19,
        [PersianName("مسیر")]
        Masir = 20,
        [PersianName("لاگ گیری")]
        Log = 21,
        [PersianName("درصد مشارکت")]
        Mosharekat = 22,
    }


    public enum EnCacheConfig
    {
        Global,
        Accounting,
        Advertise,
        Attendance,
        Sms,
        Scale,
        // Database a transaction is opened on (PacketParser.Extensions.BeginTransactionAsync).
        AccountType,
        GlobalType,
        AdvanceType
    }

    public enum EnumRegexType
    {
        [Description(@"Write on[\s'""]*([\w\.:()-]+)['""\s\w,.]*|file[\s'""]*([\w\.:()-]+)[\s'"".,]*")]
        WriteOnFileDetection,
        [Description(@"assembly[\s'""]*([\w\.:()-]+)['""\s\w,.]*Version[\s='""]*([\w\.:()-]+)[\s'"".,]*")]
        AssemblyDetection,
        [Description(@"file not found[\s'"":]*([\w\.:()-]+)[\s'"".,]*")]
        FileNotFoundDetection,
        /// <summary>
        /// The character class opens with "[[" so a literal '[' is one of the accepted characters
        /// in the captured font name.
        /// </summary>
        [Description(@"font[\s'""]*([[\s\w-]+)[\s'"".,]*")]
        FontDetection,
        /// <summary>
        /// This pattern ends with a class that must match exactly one trailing character, so a
        /// database name at the very end of the message is not matched.
        /// </summary>
        [Description(@"in database[\s'""]*([\w\.:()-]+)[\s'"".,]")]
        DatabaseDetection,
        [Description(@"object[\s'""]*([\w\.:()-]+)['""\s\w,.]*because")]
        NotExistNotPermision,
    }

    public enum ErrorLogSumActions
    {
        Unknown,
        ReadRequest,
        ReadByModifiedRequest,
        ReadResponse,
        NewError
    }


    public enum EntityChangeSt : short
    {
        [PersianName("نامشخص")]
        None,
        [PersianName("جدید")]
        New,
        [PersianName("ویرایش شده")]
        Edited,
        [PersianName("حذف شده")]
        Deleted
    }

    public enum EntityPart : short
    {
        None = 0,
        Product = 1,
        ProductGroup = 2,
        ProductVahed = 3,
        Customer = 4,
        CustomerGroup = 5,
        CustomerTitle = 6,
        Depot = 7,
        ProductAnbarRelation = 8,
        HesabTree = 9,
        User = 10,
        GardeshTafsili = 11,
        Settings = 12,
        ContactUs = 14,
        HyperLink = 15,
        News = 16,
        FileInformations = 17,
        Reception = 18,
        Pardakht = 19,
        Order = 20,
        Delivery = 21,
        Barcode = 26,
        Gps = 28,
        Ticket = 35,
        TicketDet = 36,
        TicketPart = 37,
        TicketStatus = 38,
        Desc = 39,
        AttendanceBank = 40,
        AttendanceBankHesabType = 41,
        AttendanceBaseYearsSalary = 42,
        AttendanceGharardad = 43,
        AttendanceGroupSanavat = 44,
        AttendancePerEisar = 45,
        AttendancePerKhedmat = 46,
        AttendancePerKhedmatPlace = 47,
        AttendancePerPart = 48,
        AttendancePerSalaryType = 49,
        AttendancePerTypeEstekhdam = 50,
        AttendancePerWorkTitle = 51,
        AttendancePerson = 52,
        AttendancePersonGroup = 53,
        AttendancePersonTitle = 54,
        AttendanceAttSanad = 55,
        AttendanceShiftCodeing = 56,
        AttendanceShiftDet = 57,
        AttendanceShiftProgrammableDet = 58,
        AttendanceShiftMain = 59,
        AttendanceCompany = 60,
        AttendanceHoliday = 61,
        AttendanceRptGen = 62,
        AttendanceRptGenDet = 63,
        AttendanceAgreedDeduction = 64,
        AttendanceFish = 65,
        AttBenefitsDeductions = 66,
        AttendanceTaxTable = 67,
        AttendanceAttTaradodDet = 68,
        AttendanceLogOnPersonel = 69,
        AttendanceMorakhasidaily = 70,
        AttendanceMorakhasiCodeing = 71,
        AttendanceLogUsers = 72,
        AttendanceUserAttendance = 73,
        Visit = 80,
        AghsatAshkhas = 81,
        AghsatShakhsi = 82,
        ViewCheckSh = 83,
        ViewCheckM = 84,
        TafsilGroup = 85,
        CallingLog = 86,
        LastPrice = 87,
        Tafsil = 88,
        Moein = 89,
        Kol = 90,
        ProductAttribute = 91,
        UserLog = 92,
        Sanad = 93,
        PrdAnbarGardani = 94,
        DepEnteghal = 95
    }

    public enum EnServerMessageInstruction
    {
        none = 0,
        ping,
        pongExists,
        pongNotExists,
        publicKey,
        symmetricKey,
        setting,
        IsSecured,
        Url,
        Guid,
        GeneralWarn,
        SuccessfullyConnected,
        InvalidMessageFormat,
        EncryptionRequest,
        // Everything from ServerMessage on is data for Received, not a system message.
        ServerMessage
    }

    public enum EnKardexType
    {

        [PersianName("کلیه کالاها")]
        AllProduct,
        [PersianName("کالاهای مانده دار")]
        ProductWithBallance,
        [PersianName("کالا با مانده غیرمنفی")]
        ProductWithPositiveBalance,
        [PersianName("کالاهای زیرنقطه سفارش")]
        ProductWithLessThanOrderPoint,
        [PersianName("کالاها با مانده منفی")]
        ProductWithNegativeBallance,
        [PersianName("کالاهایی که در گردش دارای مانده منفی هستند")]
        ProductWithNegativeBallanceInTour,
        [PersianName("کالاهایی که ورود به انبار ندارند")]
        ProductsThatsNotEnteredInDepot,
        [PersianName("کالاهایی که خروج از انبار ندارند")]
        ProductThatsNotExitedFromDepot
    }
    public enum EnDepartmentStatus : short
    {
        Verified,
        NotVerified,
    }
    public enum EnBKWebService : short
    {
        None,
        Yes
    }

    public enum EnAccount : short
    {
        Bed = 0,
        bes = 1,
        bihesa = 2,
        All = 3
    }
    public enum EnSystem : short
    {
        [PersianName("نامشخص")]
        None,
        [PersianName("تبادلات")]
        SignalR,
        [PersianName("رابط کاربری")]
        UserInterface,
        [PersianName("انتقال")]
        Transfer,
        Unknown,
        UnKnowenSystem,
        System,
        General,
        Web,
        ws,
        FrontEnd,
        Form,
        PacketParser,
        PacketParser_CS,
        SendingQueue,
        HozoorMaliyat,
        Null,
        Aacio,
        // Systems that FormCustom's error reports name.
        Account,
        Accounting,
        Lock,
        SolratixSystem,
        // Systems that EntityCache's business classes name.
        Shop,
        Bar,
        Telviria,
        AccCloud,
        ErpAccounting,
        Client,
        SharedEntityCache
    }
    public enum EnDataType : short
    {
        Byte = 1,
        sByte = 2,
        Short = 3,
        uShort = 4,
        Int = 5,
        uInt = 6,
        Long = 7,
        uLong = 8,
        Float = 9,
        Double = 10,
        Decimal = 11,
        Char = 12,
        Bool = 13,
        Object = 14,
        String = 15,
        DateTime = 16
    }
    public enum EventLoggerType
    {
        Backup,
        Upload
    }
    public enum EnConnectionType
    {
        SignalRClassic,
        SignalRCore,
        DedicatedTcpConnection,
        None
    }
}
