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
        vosolshode = 7,
        /// <summary>
        /// No state yet (an operation with no previous state).
        /// </summary>
        None = 0,
        // States callers name beside the seven above.
        WaitToDeliverySepordnToOther = 8,
        Refused_WaitToAccept = 9,
        WaitToSignVoround = 10,
        WaitToSuccessDelivery = 11,
        DeliversTo_Tafsilan = 12,
        SendedToKhazaneh = 13,
        NotPresented = 14,
        Pas_Haz_Vasool = 15,
        Barg_Bl_Vasool = 16,
        ZamaneVosol = 17,
        VosolShodeBargashti = 18,
        OdatKharjShode = 19,
        emOdatKharjShode = 20,
        emNadare = 21,
        emEntezamiAz2Da = 22,
        WaitingForPayment = 23,
        Payable = 24,
        Transferred = 25,
        Enteghal = 26,
        Odat = 27,
        تبدیل_به_سند = 28,
        Papas = 29,
        PardakhtBeFarad = 30,
        AvalPeriodMojoodi = 31,
        AvalPeriodEudat = 32,
        ResidPishVosul = 33,
        OdatResidPishVosul = 34,
        Given = 35,
        NaghlShodeAstPasAzVosol = 36,
        A_Returned_Buyer = 37,
        A_Returned_Supplier = 38,
        Hozouri = 39,
        A_Return_Confirmation_Of_Payment = 40,
        ReceiptedEntezami = 41,
        كسر_شده = 42,
        HazineKhedmatBank = 43,
        OriginallyImported = 44,
        NotCheij = 45,
        Risu = 46,
        ReturnedFromAccounting = 47,
        // Where a version-5 cheque stands (its table), as the version-5 move names them.
        Bank = 48,
        Sandogh = 49,
        OtherSanadOmoomi = 50,
        // Version-5 cheque states: received, paid, rejected.
        Daryafty = 51,
        Pardakhty = 52,
        Mardody = 53,
        // Version-5 cheque states the version-5 cheque moves select: returned (مسترد شده), entered by hand (دستی).
        Mostaradshode = 54,
        Dasty = 55,
        // States the receipt repository names: awaiting approval (hidden from the web), unpaid, returned again by the system.
        NotApproved = 56,
        AmPardakhtNashode = 57,
        BargashtTekrariAzSamaneh = 58,
        // States the fiscal-year transfer (033 TransferMali) names.
        [PersianName("انتظامی")]
        Entezami = 59,
        [PersianName("صادر شده")]
        SedorShode = 60,
        // States the received-cheque window (033 FRMCheck) names: its start state, passed for collection, guarantee returns.
        DarJarian = 61,
        Pass_Vosool = 62,
        ChequeMOdatEntezami = 63,
        ChequeMOdatToMojodEntezami = 64,
        // States the cheque-operation repair (033 frmChequeMOperation) names.
        Persani = 65,
        Vasoliashokhodar = 66,
        // States the fiscal-year document transfer (033 TransferDocumentConfig) leaves out.
        Equise = 67,
        Sent = 68,
        // The state a received assurance cheque (033 frmReceptionAssuranceCheque) is read in when new.
        CHECK_Sabt_Ensheraby = 69,
    }

    public enum EnDaftarRoznameReportType
    {
        None,
        Tajmiee,
        Tajmiee_Days,
        Tajmiee_Month,
        // Members EntityCache callers name.
        RoozMah = 4,
        RoozeHafte = 5,
        Tarikh = 6,
        Week = 7,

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
        All,
        // Types the notification viewer (FormCustom) shows in colours of their own.
        Error = 6,
        Notification = 7,
        // Types the main window's dashboard shows in colours of their own.
        Succeess = 8,
        Program = 9,
        Information = 10,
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
        Connection_Disconnected,
        // Members EntityCache callers name.
        ServerToken = 22,
        // States of the server link that FormCustom's cache status control (UcCacheStatus) tells apart.
        Failed = 23,
        NotFound = 24,
        Locked = 25,
        Unexpected = 26,
        Closed = 27,
        ServerToMuchRequests = 28,
        ReConnectionCountExceLimit = 29,
        SrvNoConAvailalble = 30,
        NotSynced = 31,
        ClientAllSitsCountExceedLimit = 32,
        Banned = 33,
        FullHardNo = 34,
        StoreSendQueue = 35,
        CheckUserPass = 36,
        DeviceReplaced = 37,
        ServerSetManually = 38,
        // Members the main server (Server.Core) names.
        ActivationIsNotConfirmed,
        DbTypeMismatch,
        DepartmentIsDeleted,
        DuplicateLogin,
        InvalidCustomer,
        IpRestricted,
        NoPermitionForTalk,
        PackageIsExpired,
        Timeout,
        UserExprie,
        UserIsDeleted,
        UserIsNotAssigned,
        VersionError,
        // The Persian names the main server's login (050 ClsRestToken) gives the same results.
        ورود = Success,
        در_ارتباط_با_سرور_مشکلی_وجود_دارد = ServerError,
        عدم_وجود_واحد = DepartmentDeleted,
        عدم_وجود_انبار = DepartmentNotVerified,
        اتمام_زمان_سرویس = DepartmentExpired,
        نام_کاربری_یا_رمز_عبور_یافت_نشد = NotExists,
        اتمام_زمان_تاریخ_کاربر = UserExpired
    }


    public enum EnBedehiTalabType
    {
        CheckM = 1,
        CheckSh,
        AghsatM,
        AghsatSh,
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
        AccountingPortal,
        // Members EntityCache callers name.
        API = 55,
        Acc = 56,
        Accountant = 57,
        AccountingServer = 58,
        AccountingService = 59,
        ActivationCore = 60,
        ApplicationEntryValidation = 61,
        Automatic = 62,
        BPms = 63,
        Baazar = 64,
        BackUp = 65,
        BankD_M = 66,
        BnN = 67,
        Branch = 68,
        Buffer = 69,
        CEAndLongPooling = 70,
        CPP = 71,
        CacheManager = 72,
        Cash = 73,
        CashierSytem = 74,
        CheckBook_31054 = 75,
        Check_M = 76,
        Check_Sh = 77,
        Client = 78,
        Client2Server = 79,
        ClientApp = 80,
        ClientHub = 81,
        ClientWithInternet = 82,
        ClusterServer = 83,
        CompanyAccounting = 84,
        Coremedia = 85,
        Customer = 86,
        DataBase = 87,
        DesktopPlugin = 88,
        Dolphin = 89,
        ERP = 90,
        Exe = 91,
        Fenteno = 92,
        FixServices = 93,
        Galnorix = 94,
        HelperCoremedia = 95,
        HesabYar = 96,
        HesabdarApp = 97,
        Hesabdari = 98,
        HesabdariExe = 99,
        HesabyarExe = 100,
        Irrelevant = 101,
        Khazane = 102,
        LanviRo = 103,
        Local = 104,
        LocalServer = 105,
        Local_Cache = 106,
        Marjooee = 107,
        Mobile = 108,
        NPTakavor = 109,
        Office = 110,
        OnlineBank = 111,
        OrderDepot = 112,
        PACC = 113,
        PDA = 114,
        POSCoffee = 115,
        POSTank = 116,
        Pardakht = 117,
        PardakhtCl = 118,
        Pardakht_H = 119,
        Pardakht_M = 120,
        Pardakht_Sh = 121,
        PaySheetBusiness = 122,
        PayanehCentral = 123,
        PlugIn = 124,
        Pooshineh = 125,
        Public = 126,
        RaahkaranPnl = 127,
        RadyOrder = 128,
        ReadyButton = 129,
        ResReception = 130,
        RestToCore = 131,
        Restaurant = 132,
        Robot = 133,
        Scales = 134,
        SefareshGateway = 135,
        SefareshGatewayExtended = 136,
        SefareshGir = 137,
        Seller = 138,
        Sepidar = 139,
        Server = 140,
        Service = 141,
        Setting = 142,
        SharedSaveService = 143,
        Signal = 144,
        SmartSale2 = 145,
        SqlServer = 146,
        StandardHub = 147,
        Store = 148,
        TaminKonandeh = 149,
        Test = 150,
        User = 151,
        WELVIVIKWebService = 152,
        Web = 153,
        WebApi = 154,
        WebClientController = 155,
        WebClientHttpRequestReceiver = 156,
        WebClientHttpRequestSendter = 157,
        WebClientNoUi = 158,
        WebServer = 159,
        WebServiceCache = 160,
        WordPress = 161,
        account = 162,
        emClient = 163,
        // Sources JallaLio names.
        ACC = 164,
        AccWebAppAsyncServer = 165,
        AccWinApp_For_Javab_Part_Light_Async = 166,
        BankStatment = 167,
        BriritecWebserver = 168,
        ClearCacheService = 169,
        ClearCacheUi = 170,
        Esra = 171,
        FromDB = 172,
        Intel10 = 173,
        Intel4_Gladius = 174,
        PacketsHandlers = 175,
        ServerBase = 176,
        ServiceSource = 177,
        TestUnite = 178,
        Ui = 179,
        UnDefine = 180,
        Out = 181,
        V5server = 182,
        Personal = 183,
        // Sources the desktop licence code (028 CheckActivation, 029 LockServiceManager) names.
        NPJobOMSClient = 184,
        NPJobOMSBahar = 185,
        LockService_NpVoice = 186,
        LockService_NpA360Printer = 187,
        LockService_NpWarehouse = 188,
        WindowsForms = 189,
        // Sources AccountingDal (015) names: its UI logger, the lock, automation and scripts, and the
        // Android programs whose receptions the version-5 transfer reads.
        PrimaryLibModule = 190,
        LK = 191,
        Automation = 192,
        Script = 193,
        Source = 194,
        SoftAndroid = 195,
        SoftAndroidEMT = 196,
        SoftAndroidMGR = 197,
        SoftAndroidOprt = 198,
        // Sources the accounting desktop (033, 009) names: its programs, the imported years and the restart.
        Hotel = 199,
        Reminder = 200,
        AccountingWeb = 201,
        Accounting_6_Only = 202,
        Barg = 203,
        AfterRestartProgram = 204,
        SalonObnenix = 205,
        Rahkaran = 206,
        PishKhan = 207,
        PishKhanBazaryab = 208,
        accounting_v = 209,
        // No accounting system serves this context (JallaLio's order mapper skips the balances).
        NoAccSystem = 210,
        // Sources the accounting desktop (033) names: a restore started from its UI, the desktop cache.
        UiProgram = 211,
        Desktop = 212,
        // The shared server API, whose receipts keep the balances they came with (JallaLio's receipt mapper).
        ServerSharedApi = 213,
        // Vouchers drafted from a plan (طرح سند): receipts keep the balance they were drafted with (JallaLio's receipt mapper).
        SanadTarh = 214,
        // The SMS program's data layer (PayamakDAL 055): its setup scripts.
        PayamakDAL = 215,
        // The interface the fiscal-year document transfer (033 TransferDocumentConfig) opens the new year's cache with.
        InterFace = 216,
        // Sources the main window (033 FRMMain) and its dashboard name: the Bama program (its own
        // rebuild and checks), the plain start that builds the dashboard, and the receptor program.
        Bama = 217,
        Normal = 218,
        Receptor = 219,
        // The ordering app's own rules page (033 FRMSefarshgirSettings) reads its settings as this source until told otherwise.
        Native = 220,
        // The source of a draft voucher built from attendance postings (033 CLSEditSanad.MapperAsync).
        Karston = 221,
        // The second sales window, whose invoices may be kept temporary (033 FRM_Factor shows its "temporary" box).
        SELL_WINDOW2 = 222,
        // The invoice list (033 FRMOrderMain): the production unit that issues invoices and sends them to the tax service,
        // and the web service site, whose lists hide the send-to-server status.
        ProductionUnit = 223,
        WebServiceSite = 224,
        // The professional edition: removing its invoices is not blocked by their server status (033 clsOrder.RemoveAsync).
        Professional = 225,
        // The tourism edition (033 FRMCheck payee info).
        Gerdeshgari = 226,
        // The site-management panel that runs the scripts the site sends (033 ClsScripts' default source).
        UserContol = 227,
        // The call-centre service (017 IssabelCore): its log source and event-log name.
        Telvebex_Issabel = 228,
        // The SMS service's data layer (023 PayamakDalCore): its setup scripts.
        DALBankDBSchemaRecovery = 229,
        // The scale data layer's scripts (ScaleDal_CSharp's RunScript) and the Dibal sales database it opens
        // with integrated security.
        DogCMS = 230,
        IntegratedSecuirty = 231,
        // The scale service (060 ScaleService): its logs and error reports.
        [PersianName("ترازو")]
        [TelegramName("⚖️⚖️#Scale⚖️⚖️")]
        Scale = 232,
        // Members the main server (Server.Core) names.
        AccApp,
        AccControl,
        AccountingClosing,
        AccountingDesktop,
        AccountingMiddleWare,
        AccountingOwner,
        AccountingPlatform,
        AccountingSoftware,
        Accounting_API,
        Accounting_PreDelete,
        Acounting,
        AdminPanel,
        AdminWebSite,
        Agent,
        AndroidCommerce,
        Any,
        AppAccounting,
        AppAccountingLocal,
        AppLocal,
        AppLocalUltimateTaxi,
        AppSpecific,
        AtlantisApp,
        Attendance,
        AttendanceMobileUser,
        AttendanceUser,
        BackOffice,
        BackOfficeAPK300,
        BackOfficeApk,
        BackOfficeV2,
        BourseVisitor,
        CAST,
        CallCenter,
        CellTable,
        ClientClient,
        ClientSoftware,
        ClientWebSite,
        ClientexAccounting,
        ClinetSender,
        Commerce,
        Copy_Paste,
        Custom,
        CustomerApp,
        Daschboard,
        DataBaseBackup,
        Delivery,
        DepartemanCoding,
        DesktopClient,
        FromHavale,
        FromWebApp,
        General,
        Hesab,
        Hesabdari40,
        HesabdariLocal,
        Indexforce,
        InternetInquery,
        Ios,
        IxrivanClient,
        LiDoApk,
        MandyAndFriends,
        MapSpeedUp,
        MobileApp,
        MyHesab,
        ObserverSpecial,
        Omdeh,
        Petty,
        Portal,
        Pos,
        PosMobile,
        PosWeb,
        Provider,
        Proxy,
        Release,
        Rest,
        SabteSefareshForushAniLaptop,
        SabteSefareshForushAppForMobile,
        SabteSefareshForushAppForPc,
        SalesDelivery,
        SalesLoadFactor,
        SalesPeysk,
        SalesReception,
        SamaneServer,
        SamatSrv,
        ServiceHost,
        ShadVip2,
        Sma,
        StartClient,
        Stock,
        SwitchPlus,
        TafsiliEbtedaReport,
        TaxGateway,
        TaxHelper,
        Taxinvoice,
        TestApp,
        Trader,
        Unknown,
        WebAdmin,
        WebAledDarbari,
        WebApp,
        WebClient,
        WebDevice,
        WebMapMereshak,
        WebServiceWeb,
        Webservice,
        WinPoint6,
        Windows,
        WooCommerce,
        WooCommerceWordpress,
        WordPressPishkhan,
        WorkFlow,
        X1Shop,
        XmlConnection,
        hesabres,
        hotelsite,
        terminal,
        wordpress,
        xPexAccounting,
        xPexAccounting_2,
        // Sources the main server's business classes (050 BridaDor) name: a save sent as a client's command,
        // rows the server itself sends, and the host program.
        ClientCommand,
        FromServer,
        Host,
        // The C# clients, whose saved rows the account classes mark SendOk (050 CLSMoein).
        Cs,
        // The sources whose saves the contact, unit and account classes (050) tell apart.
        POSService,
        me,
        AddHesabClient,
        FromService,
        // The file class (050 CLSFileInfo): a file the server already holds, and one saved on this machine.
        serverHasItem,
        local,
        // The time-attendance desktop (046, 049) names its source so.
        [PersianName("حضور و غیاب")]
        [TelegramName("🕰🕰#TimeAttendance🕰🕰")]
        Hozor = TimeAttendance,
        // Sources the main server's business classes (050) name: a payment sent by a command message, a voucher
        // from an SMS, an online order, the web-based POS.
        CommandMessage = 360,
        SMS = 361,
        Online = 362,
        WebBasedPOS = 363,
        // The programs the main server's error log (050 CLSErrorLog) tells apart.
        NetDisplay = 364,
        iOS = 365,
        ConsolePhpTrader = 366,
        BridaDor = 367,
        ConsoleNDisp = 368,
        iNetBroker = 369,
        NetBroker = 370,
        // The quick person entry (033 frmCustomerQuick) sends a new person with the server flag from this source.
        ADMIN_Bpm = 371,
        // The sources the log-section and source pickers offer (033 UcCashierSection, UcSourceNew).
        refahCounter = 372,
        Mali = 373,
        Tolid = 374,
        Shoping = 375,
        // The scale program's resource management (its query tool in the special-features menu).
        ResourceManagement = 376,
        // The client programs whose last sync the main server's packet-log sums (050 ClsPacketLogSum) tell apart:
        // an outside program, the customer and salesperson apps (versions 1 and 2), the Windows web service.
        External = 377,
        CustomerV1 = 378,
        SalesPersonV1 = 379,
        WinWeserService = 380,
        CustomerV2 = 381,
        SalesPersonV2 = 382,
        // The sources the main server's connection (044 ClsConnectionData) syncs by name.
        AsacGuesst = 383,
        WebOrAndroidX1Shop = 384,
        SalesDiscount = 385,
        Ticketing = 386,
        // The older programs the main server's data classes (044 ServerHub.Dal) tell apart.
        DepartmentProgram = 387,
        AccountingProgram = 388,
        AccountingProgramAndroid = 389,
        Hub = 390,
        CloudHubPlus = 391,
        AccountingApi = 392,
        // The shop sync (044 SharedWpApi WooProduct) saving a product whose code it mended.
        PacketParserFixErrorFunc = 393,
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
        // Names the POS callers use; those that name a device above keep its value.
        PardakhtTelvebex = 3,
        Belrotor_BlueBird = 8,
        // The terminals Pos2PC's FRMPos and Pos2PcManager drive beside those: the SSP1126 (Sadad) terminal on the network, and the Pasargad terminal that answers JSON over TCP.
        SSP_v1126 = 9,
        Pasargad = 10,
        // A terminal on a plain serial port: the PC-POS window's fallback when the bank names no terminal (033 clsOrder).
        SerialPort = 11,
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
        Deleted,
        // Members EntityCache callers name.
        Busy = 12,
        CallCreate = 13,
        CanceledOutgoing = 14,
        CdrRxStart = 15,
        // Members CallingLog (JallaLio) names.
        RegisterResponse = 16,
        NewCall = 17,
        Other = 18,
        Invite = 19,
        Response = 20,
        Sent = 21,
        // Call-centre states the calling log and the modem window name.
        PickUp = 22,
        DND = 23,
        HangupAndLeaveMessage = 24,

    }

    public enum EncryptionType
    {
        None,
        Custom,
        // The server decrypts and encrypts every packet of the connection with its AES key.
        Full
    }
    public enum EnCheckPrintCallerForm : short
    {
        FrmCheck = 1,
        FrmVagozar = 2,
        FrmVariz = 3,
        FrmBardasht = 4,
        // The cheques entered for a bank's assignment (020 CheckRPT's PrintCheckVagozar).
        CheckEntry = 5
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
        Reception = 19,
        // The time-attendance program's log of the notifications it shows (063 Utility).
        [PersianName("LogUi")]
        LogUi = 20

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
        CurrentSaved,
        // Members EntityCache callers name.
        BuyExitPrice = 19,
        BuyPrice = 20,
        HeadBuyPrice = 21,
        HeadBuyPrice2 = 22,
        HeadBuyPrice3 = 23,
        HeadBuyPrice4 = 24,
        LastBuy = 35,
        LastSellExit = 25,
        NotGroup1 = 26,
        NotGroup2 = 27,
        RegularPrice = 28,
        SellExitPrice = 29,
        SellPrice = 30,
        UnitPrice1 = 31,
        UnitPrice2 = 32,
        UnitPrice3 = 33,
        UnitPrice4 = 34,
        // The price types the invoice window (033 FRM_Factor) gives a return order (the customer's own price) and the wholesale document (206).
        CustomerCustomPrice = 36,
        Wholes = 37,
        // The sale panel's price-level list (033 Sell_/UC/ucFactor.PriceLavel.cs): apply the products' recorded discounts.
        [PersianName("اعمال تخفیفات ثبت شده کالاها")]
        NameHasDefaulPrice = 38,
    };

    public enum EnProductType : short
    {
        [PersianName("کالاها")]
        Product,
        [PersianName("خدمات")]
        Service,
        [PersianName("None")]
        None = 100,
        // Products the hotel part builds for its rooms and placements.
        [PersianName("اتاق")]
        Room = 2,
        [PersianName("خدمات")]
        Service2 = 3,
        // The taxable lines (the sale panel counts them beside all lines).
        [PersianName("مالیاتی")]
        Maliyati = 4,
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
        // Members EntityCache and JallaLio callers name: the lock-service config, the department database,
        // and the user-information extension a login response carries.
        locks = 10,
        Department = 22,
        IUserInformation = 31,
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
        Deleted,
        // Members EntityCache callers name.
        ChequeMOperation = 4,
        WaitToSave = 5,
        new_enset = 6,
        EndSaveAndCommit = 7,
        Synced = 8,
        // A row read back from the database, untouched since (JallaLio's mappers).
        NotChanged = 9,
        Lazy = 10,
        Valid = 11,
        // A stand-in row not yet real (a placeholder voucher kept for its number; a status with no record).
        Fake = 12,
        // A document whose cheque was returned (the receipt/payment window refuses deleting its own-cheque lines).
        Return = 13,
        // An invoice whose settlement was set on it while the sale panel saved (033 UCFactor undoes the receipt when the save fails).
        Seted = 14,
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
        DepEnteghal = 95,
        // The product as a stock item: its tax id, tax name and attributes are kept as metadata under this part.
        AnbarCommodity = 96,
        // Parts the EntityCache web service repositories sync and confirm.
        Hall = 97,
        Placement = 98,
        SanadPrint = 99,
        SanadStatusReport = 100,
        CashierLog = 101,
        CouponDiscount = 102,
        CustomerRole = 103,
        IntroductionMethod = 104,
        Note = 105,
        AttPersonLeave = 106,
        PrdSerial = 107,
        ProductPriceLevel = 108,
        Tax = 109,
        UserAcc = 110,
        VisitorArea = 111,
        ChequeMOperation = 112,
        ChequeShOperation = 113,
        AghsatMGroup = 114,
        EntitySync = 115,
        // Parts SyncWebServiceRepository lists in its sync-reset switch (it answers each with a reset-done).
        Positions = 116,
        RequestMessagesBasic = 117,
        Devices = 118,
        Routs = 119,
        Companies = 120,
        Contracts = 121,
        StationsGroups = 122,
        Operators = 123,
        Drivers = 124,
        Vehicles = 125,
        Counties = 126,
        Zones = 127,
        Stations = 128,
        VehicleMovementDepotInfo = 129,
        RequestMessages = 130,
        Answers = 131,
        Subscribers = 132,
        DistributionTechnology = 133,
        NetworkTypeCategory = 134,
        MobilInfo = 135,
        MessagesBasic = 136,
        MessagesExtra = 137,
        ChecksSettingsItems = 138,
        CardTypes = 139,
        FeeTypes = 140,
        Line_Time = 141,
        MapItems = 142,
        Fees = 143,
        CardFees = 144,
        Cards = 145,
        MessagePriority = 146,
        RetryRules = 147,
        Visits = 148,
        VisitTypes = 149,
        Messages = 150,
        Version = 151,
        Hashes = 152,
        Doors = 153,
        VehicleDevices = 154,
        VehicleMovementParts = 155,
        VehicleDoorCounter = 156,
        VehicleDoorCounterPart = 157,
        VehicleMovement = 158,
        MobileSubscribers = 159,
        TransactionSessions = 160,
        TransactionSessionParts = 161,
        StationsGroupsPublic = 162,
        TicketMeta = 163,
        AQC_ArticleType = 164,
        AQC_Location = 165,
        AQC_LocationProvider = 166,
        Tickets = 167,
        Target = 168,
        AQC_ArticleDelayType = 169,
        AQC_Article = 170,
        WorkingVehicles = 171,
        VehiclesStations = 172,
        AQC_DesignTimetable = 173,
        AQC_HourType = 174,
        AQC_HourTypePart = 175,
        AQC_ArticleBalance = 176,
        AQC_Trip = 177,
        AQC_TripHour = 178,
        AQC_HourTypePartStop = 179,
        AQC_ArticleBalanceRole = 180,
        ResponseMessagesBasic = 181,
        TicketsUsesParts = 182,
        TicketUse = 183,
        TicketsUses = 184,
        AQC_TripPart = 185,
        AQC_HourTypePartStopPath = 186,
        ArticlesTariffsSummery = 187,
        ArticlesTariffsUserAgentsGroups = 188,
        ArticlesTariffs = 189,
        Logs = 190,
        ResponseMessages = 191,
        StationsDevices = 192,
        LowCash = 193,
        Equipments = 194,
        TicketsMainUses = 195,
        TicketsFreeUses = 196,
        AQC_HourTypePartPathTime = 197,
        AQC_AnnouncesHeader = 198,
        SessionParts = 199,
        TicketsFreeUsesParts = 200,
        TicketsMainUsesParts = 201,
        Sessions = 202,
        InnerData = 203,
        // Order work-flow step names kept as metadata (keys 1 to 4).
        OrderWorkFlow = 204,
        // Parts whose rows the report's refresh marks modified (accounts, cashiers).
        Account = 205,
        Cashier = 206,
        // Members the main server (Server.Core) names.
        A03_1_Reception,
        Accounting,
        AttendaceLogOnPerson,
        CusTitle,
        DiscountCoupon,
        Dsc,
        FileInfo,
        Part102,
        Part59,
        Product_ProductGroup,
        Serial,
        TafsilGroup_NN,
        UserAccount,
        WEB_HesabNote,
        WebAghsatMGroup,
        WebEntitySync,
        WebMoein,
        WebPardakht,
        WebSanadPrint,
        WebTicket,
        WebTicketDet,
        candidate_type,
        chat_avatar,
        chat_avatar_grouping,
        chat_message_scope,
        chat_message_type,
        deliveries,
        kind_of_user_type,
        kol_Moein_Tafsil,
        latest_preoffers_property_listing,
        offers_property_listing,
        offers_type,
        order_type,
        rent_type,
        // Parts the main server's business classes (050 BridaDor) record delivery rows under.
        UserGroup,
        Detail,
        WebKol,
        TafsilLevel,
        TickCts,
        part3,
        WebCallingLog,
        // Parts the web-shop sync (044 SharedWpApi) reports its finished syncs under: product attributes (Iran codes)
        // and units.
        WebPrdIranCode,
        WebPrdVahed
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
        ServerMessage,
        // The names the main server's ServerFactory (Server.Core) gives the same messages.
        None = none,
        AgreeToPing = ping,
        RecievePong = pongExists,
        Pingback = pongNotExists,
        RecievePublicKey = publicKey,
        RecieveSymmetricKey = EncryptionRequest,
        CommSett = setting,
        RecieveSymmetricKeyResponse = IsSecured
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
        // Members the main server (Server.Core) names.
        WaitingForVerifycation
    }
    public enum EnBKWebService : short
    {
        None,
        Yes
    }

    /// <summary>
    /// The Android order-taker a department holds (the main server's department class reads it with BKWebService):
    /// none, or one of the five levels whose licences LkClient's Android_Sefareshgir1Guid..5Guid name.
    /// </summary>
    public enum TypeSefareshgir : short
    {
        None,
        Sefareshgir1,
        Sefareshgir2,
        Sefareshgir3,
        Sefareshgir4,
        Sefareshgir5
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
        SharedEntityCache,
        // Members EntityCache callers name.
        Acc = 29,
        AccClient = 30,
        AccDefault = 31,
        AccDoc = 32,
        AccDocuments_2 = 33,
        AccQualaria = 34,
        AcceptorClient = 35,
        AccountStore = 36,
        Accounting_0 = 37,
        ActivationCore = 38,
        Admin = 39,
        Aghsat = 40,
        All = 41,
        AnbarPlus = 42,
        Android = 43,
        AshkhasVaForoush = 44,
        AutomaticSystem = 45,
        Baazar = 46,
        BackOffice = 47,
        BackupManager = 48,
        Basic = 49,
        Baze = 50,
        Bcb_Client = 51,
        Bindar = 52,
        Blocks = 53,
        Bot = 54,
        Both = 55,
        Branch = 56,
        Cache = 57,
        CacheService = 58,
        CachingWeb = 59,
        CalculationMachine = 60,
        Cartabl = 61,
        Cash_Bank = 62,
        Cashier = 63,
        Catalog = 64,
        Central = 65,
        Channel = 66,
        Check = 67,
        Checkout = 68,
        Cheques = 69,
        Client2 = 70,
        ClientHub = 71,
        ClientServer = 72,
        ClientSide = 73,
        ClientWeb = 74,
        ClientWithInternet = 75,
        ClientWithoutInternet = 76,
        Client_And_Server = 77,
        Cloud = 78,
        CloudServer = 79,
        Comparer = 80,
        Contacter = 81,
        ContractorGreenTab = 82,
        Core = 83,
        Crm = 84,
        Customer = 85,
        Daftar = 86,
        Depot = 87,
        Desktop = 88,
        Dolphin = 89,
        Emergency = 90,
        Emitter = 91,
        EntityCache = 92,
        EntityCacheAccounting = 93,
        EntityCacheCs = 94,
        Equalizer = 95,
        Fin = 96,
        First = 97,
        Fispina = 98,
        Fix = 99,
        ForeignResources = 100,
        FormWindow = 101,
        ForwardKeeper = 102,
        Global = 103,
        GlobalSystem = 104,
        Goodwill = 105,
        Gpoint = 106,
        Hesabdari = 107,
        Hesabyar = 108,
        Hooshmand = 109,
        Hotel = 110,
        Hrm = 111,
        Import = 112,
        Inventory = 113,
        KasbAndKar = 114,
        Kasbokar = 115,
        Khazane = 116,
        KhazaneJA = 117,
        Main = 118,
        ManageWorkFlow = 119,
        Manager = 120,
        Manual = 121,
        Mapper = 122,
        Meeting = 123,
        MessageDistributor = 124,
        Mobile = 125,
        MobileApp = 126,
        MoshtaryAndroid = 127,
        MridcCore = 128,
        NPTakavor = 129,
        NaN = 130,
        NaamOTafsilat = 131,
        Naama = 132,
        NetPro = 133,
        NewService = 134,
        Non = 135,
        Nothing = 136,
        Office_Client = 137,
        OpenAccounting = 138,
        Operation = 139,
        Other = 140,
        OutPut = 141,
        POS = 142,
        Paraclinic = 143,
        Pardakht = 144,
        PardakhtYar = 145,
        Parkade = 146,
        Parking = 147,
        Point = 148,
        PosAndroid = 149,
        PosPishrafte = 150,
        PrintTag = 151,
        Reception = 152,
        Reservation = 153,
        Rest = 154,
        RestApi = 155,
        SabteAsnad = 157,
        Sadaf = 158,
        SadraCore = 159,
        SalBrand = 160,
        Sanad = 161,
        SanadDar = 162,
        SanadHesabdariReadOnly = 163,
        SandoghBussines = 164,
        Sanjesh = 165,
        Scale = 166,
        Sell = 167,
        Sepidar = 168,
        SepidarService = 169,
        Server = 156,
        ServerAsClient = 170,
        ServerCash = 171,
        ServerContent = 172,
        ServerSync = 173,
        Service = 174,
        Shared = 175,
        SmartSale = 176,
        SmsParser = 177,
        SolmeVo = 178,
        Standard = 179,
        Store1 = 180,
        Supervisor = 181,
        SysCpc = 182,
        SysServer = 183,
        SysWebService = 184,
        TaminEjtemai = 185,
        Tanzim_management = 186,
        Taraz = 187,
        USE_BASE_CLASS = 188,
        Undefined = 189,
        Undifined = 190,
        UnknownOrAll = 191,
        Usanco = 192,
        UserCashier = 193,
        VelneDex = 194,
        View = 195,
        Vosool = 196,
        WareHouseWeb = 197,
        WebApiClient = 198,
        WebEntityCache = 199,
        WebRefrence = 200,
        WebServer = 201,
        WebService = 202,
        WebService_Team = 203,
        WebSite = 204,
        WebSystem = 205,
        Web_Client = 206,
        Welvivik = 207,
        WhatsAppServiceApp = 208,
        WinClient = 209,
        Windows = 210,
        WpfClient = 211,
        WpfMobileGoods = 212,
        cloud3N = 213,
        clsTalbeviaFactor = 214,
        department = 215,
        emDataCenter = 216,
        emNoavaary = 217,
        wex = 218,
        خزانه = 219,
        // Systems JallaLio names.
        AccDraft = 220,
        AccKhazaneDari = 221,
        AccPWA = 222,
        Allways = 223,
        Cash = 224,
        CloudService = 225,
        Cls = 226,
        CreditTafsil = 227,
        DebitTafsil = 228,
        Draladex = 229,
        EnAccounting = 230,
        Executer = 231,
        Express = 232,
        Fendador = 233,
        Financial = 234,
        HesabdariMohases = 235,
        HesabdariShakhes4 = 236,
        Khazaneh = 237,
        MaliMaliOfoghLastLevel = 238,
        MaliSarmayeAvalDore = 239,
        NA = 240,
        Packet_Parser = 241,
        Parsian = 242,
        Partark = 243,
        Product = 244,
        Sarmayegozari = 245,
        Sherkat = 246,
        SqlServer = 247,
        Tafsil = 248,
        Tolid = 249,
        TxtWarning = 250,
        WebCopy = 251,
        all = 252,
        cmdAccounting = 253,
        kanoon = 254,
        khazane = 255,
        Server_14 = 256,
        AccountingGeneral = 257,
        Order2Sanad = 258,
        FiscalPeriod = 259,
        SabtDaftari_Aojoor = 260,
        // Systems AccountingDal (015) names when it saves (the version-5 transfer, checks, back office).
        Accounting6 = 261,
        AccountingSystem = 262,
        OnlyAccounting = 263,
        SystemBackOffice = 264,
        Version5 = 265,
        Jwebapi = 266,
        // The point-of-sale system FormCustom's customer summary reads customers for.
        IsPOS = 267,
        // Systems the accounting desktop (033) names: the program itself (restore errors) and the
        // financial checks of the documents' balance.
        Application = 268,
        Mali = 269,
        // The system FormCustom's calendar desktop names for its own errors.
        Default = 270,
        // Systems the fiscal-year transfer (033 TransferMali) and the settings names.
        SysAccounting = 271,
        Payamakcstd1 = 272,
        Panda = 273,
        WestAsia = 274,
        SherkatBime = 275,
        Management50 = 276,
        Anbar = 277,
        // The production window's estimate piece (033 Tolid) and the stock-count window (033 AnbarGardani).
        BarAvardan = 278,
        Baranameh = 279,
        // The desktop client's own screens (033 user groups window).
        ClientUi = 280,
        // Systems the main window (033 FRMMain) names: the accounting program's own saves and the sales invoices.
        NPAcc = 281,
        Sale = 282,
        // The time-attendance program's vouchers (063 DALNENORSanad).
        Attendance = 283,
        // The system that 033 CLSEditSanad re-saves cheques and production sheets under.
        Payamakgostar = 284,
        // The systems the invoice grid (033 ClsFactorGrid) edits its lines under: the desktop window and the shop (POS) view.
        WinApplication = 285,
        Pos = 286,
        // The sale panel (033 UCFactor): its invoice and its settlement (receipts/transfers arranged while saving).
        Factor = 287,
        Tanzim = 288,
        // Systems the scale client (033 ScaleUi_CSharp) names in its errors.
        Phoenix = 289,
        ScaleUi = 290,
        Unknow = 291,
        ClientScale = 292,
        Ui = 293,
        // The time-attendance device window (049 FrmDevice) checks a device's number, address and serial under this system.
        Hozor = 310,
        // The site-management link window (033 FRMHyperlink) names the web service's errors so.
        BackEnd = 294,
        // The invoice window (033 FRM_Factor.CustomerAndColor.cs SelectCustomerAsync) reads the visitor/supervisor names for its prompt under this system.
        DorvoVex = 295,
        // The time-attendance program's checks of this machine's settings (063 Utility's IP and port checks).
        LocalSystem = 296,
        // The activation database layer (034 CLSLKInfo) reports a lock's invalid data under this system.
        activation = 297,
        // The pay slips' insurance list checks (063 View/Salary/Insurance).
        Salary = 298,
        // The time-attendance Ebio client's errors (063 EbioClient): the user interface.
        UI = UserInterface,
        // The time-attendance fiscal-year window (046 FrmMaliYearsMain): a year's database does not answer.
        DAL = 299,
        // The time-attendance desktop's Ebio real-time reader (049 EbioRealTimeProcess) saves its punches as this system.
        WebAdmin = 300,
        // The data-check repair of kardex prices (033 clsMoghayerat47) saves the documents it reprices as this system.
        Teaching = 311,
        // The person Excel import (033 Excel_Customers) saves as this system.
        Accounting_10 = 301,
        // The quick person entry (033 frmCustomerQuick) reads and saves persons as this system.
        Customers = 302,
        // The main server's connection (044 ClsConnectionData) reports a disposed connection's sync under this system.
        Any = 303,
        // The invoice line window (033 FrmFactorDetail) sets a line's discount as this system.
        Workshop = 312,
        // The ticket reply window (033 FrmTicketDet) checks and saves a user's message as this system.
        User = 304,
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
        DateTime = 16,
        // SQL column types the saved combo-box choices name (FormCustom's CustomeComboBox).
        TinyInt = 17,
        BigInt = 18,
        Money = 19,
        SmallInt = 20,
        UniqueId = 21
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
        None,
        // Connections FormCustom starts: the reconnect of the cache status control, the activation buffer.
        WebAutoSync = 4,
        Assistance = 5,
        // The connection of the logged-in user's cache (033's EntityCacheConfigCommon).
        User = 6,
        // The reconnect the reminder window (033's FRMNotify) starts from its menu.
        NonBlocking = 7,
        // The time-attendance cache's connections (063's EntityCacheConfig): the main window's retry after a failed
        // login, and the first one it makes at start.
        Remote = 8,
        InitWebService = 9
    }
}
