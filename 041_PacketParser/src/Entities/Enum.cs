/*
 * Declares the enumerations that the entity types share. Most are backed by short so a value fits
 * in 16 bits; a few use int or byte. Many members carry a PersianName attribute with a display
 * text, but members added for other callers often have none. Several enums give a second name to a
 * number already in use, so the same value can be reached by more than one name.
 * EnLK_SpecialFacilities and EnProductIndex use single-bit values, which can be ORed into one
 * number. The enums hold no state and call nothing, and renumbering a member changes what any
 * value already held as that number means.
 */
namespace PacketParser.Entities
{
    #region [ Enum ]

    /// <summary>
    /// Backed by int, not short. None is 0, so default(EnBank) is None. The banks run from 1 to 35
    /// with no gaps, so a new bank takes 36 and leaves the existing numbers alone.
    /// </summary>
    public enum EnBank : int
    {
        [PersianNameAttribute.PersianName("نامشخص")] None = 0,
        [PersianNameAttribute.PersianName("بانک اقتصاد نوین")] EghtesadTelvebex = 1,
        [PersianNameAttribute.PersianName("بانک انصار")] Ansar = 2,
        [PersianNameAttribute.PersianName("بانک ایران زمین")] IranZamin = 3,
        [PersianNameAttribute.PersianName("بانک پارسیان")] Parsian = 4,
        [PersianNameAttribute.PersianName("بانک پاسارگاد")] Pasargad = 5,
        [PersianNameAttribute.PersianName("بانک تات")] Tat = 6,
        [PersianNameAttribute.PersianName("بانک تجارت")] Tejarat = 7,
        [PersianNameAttribute.PersianName("بانک توسعه تعاون")] ToseeTaavon = 8,
        [PersianNameAttribute.PersianName("بانک توسعه صادرات ایران")] ToseeSaderat = 9,
        [PersianNameAttribute.PersianName("بانک حکمت ایرانیان")] Hekmat = 10,
        [PersianNameAttribute.PersianName("بانک دی")] Dey = 11,
        [PersianNameAttribute.PersianName("بانک رفاه کارگران")] Refah = 12,
        [PersianNameAttribute.PersianName("بانک سامان")] Saman = 13,
        [PersianNameAttribute.PersianName("بانک سپه")] Sepah = 14,
        [PersianNameAttribute.PersianName("بانک سرمایه")] Sarmaye = 15,
        [PersianNameAttribute.PersianName("بانک سینا")] Sina = 16,
        [PersianNameAttribute.PersianName("بانک شهر")] Shahr = 17,
        [PersianNameAttribute.PersianName("بانک صادرات ایران")] Saderat = 18,
        [PersianNameAttribute.PersianName("بانک آینده")] Ayande = 19,
        [PersianNameAttribute.PersianName("بانک قرض الحسنه مهر ایران")] MehrIran = 20,
        [PersianNameAttribute.PersianName("بانک قوامین")] Ghavamin = 21,
        [PersianNameAttribute.PersianName("بانک کارآفرین")] KarAfarin = 22,
        [PersianNameAttribute.PersianName("بانک کشاورزی")] Keshavarzi = 23,
        [PersianNameAttribute.PersianName("بانک گردشگری")] Gardeshgari = 24,
        [PersianNameAttribute.PersianName("بانک مرکزی")] Markazi = 25,
        [PersianNameAttribute.PersianName("بانک مسکن")] Maskan = 26,
        [PersianNameAttribute.PersianName("بانک ملت")] Mellat = 27,
        [PersianNameAttribute.PersianName("بانک ملی ایران")] Melli = 28,
        [PersianNameAttribute.PersianName("بانک مهر اقتصاد")] MehrEghtesad = 29,
        [PersianNameAttribute.PersianName("پست بانک ایران")] PostBank = 30,
        [PersianNameAttribute.PersianName("موسسه اعتباری توسعه")] EtebariTosee = 31,
        [PersianNameAttribute.PersianName("موسسه اعتباری کوثر")] EtebariKosar = 32,
        [PersianNameAttribute.PersianName("موسسه اعتباری عسگریه")] EtebariAskariye = 33,
        [PersianNameAttribute.PersianName("بانک قرض الحسنه رسالت")] Resalat = 34,
        [PersianNameAttribute.PersianName("بانک صنعت و معدن")] SanatMadan = 35,

    }

    /// <summary>
    /// Pending is 0, so a status field that was never set reads as Pending. The statuses run from 0
    /// to 7 on a short with no gaps.
    /// </summary>
    public enum EnCallCenterCallStatus : short
    {
        [PersianNameAttribute.PersianName("در حال")] Pending = 0,
        [PersianNameAttribute.PersianName("یکپارچه")] Completed = 1,
        [PersianNameAttribute.PersianName("صیادی")] Canceled = 2,
        [PersianNameAttribute.PersianName("صیادی")] Queuee = 3,
        [PersianNameAttribute.PersianName("صیادی")] AgentAssigned = 4,
        [PersianNameAttribute.PersianName("صیادی")] Bussy = 5,
        [PersianNameAttribute.PersianName("صیادی")] Reject = 6,
        [PersianNameAttribute.PersianName("صیادی")] Error = 7,
    }

    /// <summary>
    /// Event numbers 0 to 7 identify a kind of event and nothing more. MemberQueueStart (5) is
    /// numbered above MemberQueueEnd (2), so test against named members, not numeric ranges.
    /// </summary>
    public enum EnCallCenterEventType : short
    {
        [PersianNameAttribute.PersianName("در حال")]  NewCall = 0,
        [PersianNameAttribute.PersianName("یکپارچه")] CallFinilized = 1,
        [PersianNameAttribute.PersianName("صیادی")]  MemberQueueEnd = 2,
        [PersianNameAttribute.PersianName("صیادی")]  BridgeAgentFail = 3,
        [PersianNameAttribute.PersianName("صیادی")]  BridgeAgentEnd = 4,
        [PersianNameAttribute.PersianName("صیادی")]  MemberQueueStart = 5,
        [PersianNameAttribute.PersianName("صیادی")]  MemberCount = 6,
        [PersianNameAttribute.PersianName("صیادی")]  BridgeAgentStart = 7,
    }

    /// <summary>
    /// Themes run from 1 to 10 with no 0 member, so default(EnCardTheme) is an unnamed value and
    /// Enum.IsDefined returns false for it. The two members after Theme10 continue the count at 11
    /// and 12.
    /// </summary>
    public enum EnCardTheme : short
    {
        [PersianNameAttribute.PersianName("Theme1")] Theme1 = 1,
        [PersianNameAttribute.PersianName("Theme2")] Theme2 = 2,
        [PersianNameAttribute.PersianName("Theme3")] Theme3 = 3,
        [PersianNameAttribute.PersianName("Theme4")] Theme4 = 4,
        [PersianNameAttribute.PersianName("Theme5")] Theme5 = 5,
        [PersianNameAttribute.PersianName("Theme6")] Theme6 = 6,
        [PersianNameAttribute.PersianName("Theme7")] Theme7 = 7,
        [PersianNameAttribute.PersianName("Theme8")] Theme8 = 8,
        [PersianNameAttribute.PersianName("Theme9")] Theme9 = 9,
        [PersianNameAttribute.PersianName("Theme10")] Theme10 = 10,
        // Members EntityCache callers name.
        CardCaptionSemiTransparent = 11,
        CardPattern = 12,


    }

    /// <summary>
    /// Values run from 0 to 25 with no gaps. From 4 to 15 the members pair up: each even value is a
    /// save and the odd value after it is the same save plus print. For example, SaveCash 4 pairs
    /// with SaveCashAndPrint 5, and Save 6 with SaveAndPrint 7.
    /// </summary>
    public enum EnCardType : short
    {
        [PersianNameAttribute.PersianName("رفتن به منوی خاص")] GoToMenu = 0,
        [PersianNameAttribute.PersianName("افزودن کالا به فاکتور")] IncreaseProduct = 1,
        [PersianNameAttribute.PersianName("Action")] Action = 2,
        [PersianNameAttribute.PersianName("حذف کالا از فاکتور")] RemoveProduct = 3,
        [PersianNameAttribute.PersianName("ذخیره نقدی")] SaveCash = 4,
        [PersianNameAttribute.PersianName("ذخیره نقدی و چاپ")] SaveCashAndPrint = 5,
        [PersianNameAttribute.PersianName("ذخیره")] Save = 6,
        [PersianNameAttribute.PersianName("ذخیره و چاپ")] SaveAndPrint = 7,
        /// <summary>
        /// Card reader n's plain save is 6 + 2n and its print variant is 7 + 2n. Reader 3 gives
        /// Poss3 12 and Poss3AndPrint 13, and reader 4 gives 14 and 15.
        /// </summary>
        [PersianNameAttribute.PersianName("ذخیره کارتخوان 1")] Poss1 = 8,
        [PersianNameAttribute.PersianName("دخیره کارتخوان 1 و چاپ")] Poss1AndPrint = 9,
        [PersianNameAttribute.PersianName("ذخیره کارتخوان 2")] Poss2 = 10,
        [PersianNameAttribute.PersianName("ذخیره کارتخوان 2 و چاپ")] Poss2AndPrint = 11,
        [PersianNameAttribute.PersianName("ذخیره کارتخوان 3")] Poss3 = 12,
        [PersianNameAttribute.PersianName("ذخیره کارتخوان 3 و چاپ")] Poss3AndPrint = 13,
        [PersianNameAttribute.PersianName("ذخیره کارتخوان 4")] Poss4 = 14,
        [PersianNameAttribute.PersianName("ذخیره کارتخوان 4 و چاپ")] Poss4AndPrint = 15,

        /// <summary>
        /// The order-navigation commands follow the reader saves at 16 to 21, and DynamicGroups
        /// takes 22.
        /// </summary>
        [PersianNameAttribute.PersianName("ثبت فاکتور جدید")] NewOrder = 16,

        [PersianNameAttribute.PersianName("فاکتور قبل")] PreviewsOrder = 17,
        [PersianNameAttribute.PersianName("فاکتور بعد")] NextOrder = 18,
        [PersianNameAttribute.PersianName("اولین فاکتور امروز")] FirstTodayOrder = 19,
        [PersianNameAttribute.PersianName("آخرین فاکتور امروز")] LastTodayOrder = 20,
        [PersianNameAttribute.PersianName("ابطال فاکتور")] RemoveOrder = 21,

        [PersianNameAttribute.PersianName("DynamicGroups")] DynamicGroups = 22,
        // Members EntityCache callers name.
        Menu = 23,
        PrdGroup = 24,
        Product = 25,
        // The sale card's target box (033 UcTarget) names a menu and a product so.
        Shop = Menu,
        Kala = Product,

    }

    /// <summary>
    /// States run from 0 to 10 in declaration order. Unknown is the last value, not 0, so
    /// default(EnChannelStateDesc) is Down.
    /// </summary>
    public enum EnChannelStateDesc : short
    {
        [PersianNameAttribute.PersianName("")] Down = 0,
        [PersianNameAttribute.PersianName("")] Rsrvd = 1,
        [PersianNameAttribute.PersianName("")] OffHook = 2,
        [PersianNameAttribute.PersianName("")] Dialing = 3,
        [PersianNameAttribute.PersianName("")] Ring = 4,
        [PersianNameAttribute.PersianName("")] Ringing = 5,
        [PersianNameAttribute.PersianName("")] Up = 6,
        [PersianNameAttribute.PersianName("")] Busy = 7,
        [PersianNameAttribute.PersianName("")] DialingOffhook = 8,
        [PersianNameAttribute.PersianName("")] Pre_ring = 9,
        [PersianNameAttribute.PersianName("")] Unknown = 10,
    }

    /// <summary>
    /// Operations start at 1, so 0 names no operation and default(EnChequeOperation) fails
    /// Enum.IsDefined. The values 1 to 20 are each used once.
    /// </summary>
    public enum EnChequeOperation : short
    {
        [PersianNameAttribute.PersianName("برگشت زدن")] BargashtZadan = 1,
        [PersianNameAttribute.PersianName("باطل کردن")] BatelKardan = 2,
        [PersianNameAttribute.PersianName("واگذار کردن")] VagozarKardan = 3,
        [PersianNameAttribute.PersianName("نقد کردن")] NaghdKardan = 4,
        [PersianNameAttribute.PersianName("برگشتی به وضعیت قبل")] BargashtoToEx = 5,
        [PersianNameAttribute.PersianName("عودت چک برگشتی")] OdatBargashti = 6,
        [PersianNameAttribute.PersianName("عودت چک خرج شده")] OdatKharjShode = 7,
        [PersianNameAttribute.PersianName("واگذار شده به موجود")] VagozarToMojod = 8,
        [PersianNameAttribute.PersianName("وصول کردن")] VosolKardan = 9,
        [PersianNameAttribute.PersianName("نقد شده به موجود")] NaghdToMojod = 10,
        [PersianNameAttribute.PersianName("باطل شده به موجود")] BatelToMojod = 11,
        [PersianNameAttribute.PersianName("وصول شده به واگذار")] VosolToVagozar = 12,
        [PersianNameAttribute.PersianName("اعلام پرداخت")] ElamPardakht = 13,
        [PersianNameAttribute.PersianName("پرداخت شده به پرداختنی")] PardakhtShodeToPardakhtani = 14,
        [PersianNameAttribute.PersianName("باطل شده به پرداختنی")] BatelToPardakhtani = 15,
        [PersianNameAttribute.PersianName("برگشتی به پرداختنی")] BargashtiToPardakhtani = 16,
        [PersianNameAttribute.PersianName("عودت انتظامی")] OdatEntezami = 17,
        [PersianNameAttribute.PersianName("خروج از عودت انتظامی")] OdatToMojodEntezami = 18,
        // Names callers use beside the ones above.
        [PersianNameAttribute.PersianName("انتظامی")] Entezami = 19,
        /// <summary>
        /// BargashtiToExtra has no PersianName attribute, unlike Entezami before it, and takes the
        /// next free number, 20.
        /// </summary>
        BargashtiToExtra = 20,
    }

    /// <summary>
    /// The cheque states are 1 to 9. The two instalment kinds sit apart at 201 and 202, so a range
    /// check over 1 to 9 selects only cheque states and leaves the instalments out. As with the
    /// operations, 0 names no status.
    /// </summary>
    public enum EnChequeStatus : short
    {
        [PersianNameAttribute.PersianName("موجود")] Mojod = 1,
        [PersianNameAttribute.PersianName("برگشتی")] Bargashti = 2,
        [PersianNameAttribute.PersianName("خرج شده")] KharjShode = 3,
        [PersianNameAttribute.PersianName("واگذار شده")] VagozarShode = 4,
        [PersianNameAttribute.PersianName("نقد شده")] NaghdShode = 5,
        [PersianNameAttribute.PersianName("باطل شده")] BatelShode = 6,
        [PersianNameAttribute.PersianName("وصول شده")] VosolShode = 7,
        [PersianNameAttribute.PersianName("پرداختنی")] Pardakhtani = 8,
        [PersianNameAttribute.PersianName("پرداخت شده")] PardakhtShode = 9,
        [PersianNameAttribute.PersianName("اقساط دریافتنی")] QestVarede = 201,
        [PersianNameAttribute.PersianName("اقساط پرداختنی")] QestSadere = 202,
    }

    /// <summary>
    /// Traditional is 0, so an unset cheque type reads as Traditional rather than Unknown, which is
    /// 3.
    /// </summary>
    public enum EnChequeType : short
    {
        [PersianNameAttribute.PersianName("سنتی")] Traditional = 0,
        [PersianNameAttribute.PersianName("یکپارچه")] Integrated = 1,
        [PersianNameAttribute.PersianName("صیادی")] Sayadi = 2,
        Unknown = 3
    }

    /// <summary>
    /// Backed by byte with implicit values: Connecting 0, Connected 1, Disconnected 2, OnStart 3,
    /// Disposed 4 and Standby 5. Inserting a member anywhere but the end shifts every later number,
    /// and default is Connecting.
    /// </summary>
    public enum EnConnectionState : byte
    {
        Connecting,
        Connected,
        Disconnected,
        OnStart,
        Disposed,
        // The lock hub waiting to connect again (frmLockNotify, 029).
        Standby
    }

    /// <summary>
    /// None 0 is the default. MissedCall 1 through OutcomingCalling 7 follow with no gaps.
    /// </summary>
    public enum EnConversation : short
    {
        [PersianNameAttribute.PersianName("None")] None = 0,
        [PersianNameAttribute.PersianName("بدون پاسخ")] MissedCall = 1,
        [PersianNameAttribute.PersianName("تماس ورودی در حال مکالمه")] IncomingCallAnswered = 2,
        [PersianNameAttribute.PersianName("تماس ورودی پایان یافته")] IncomingCallCompleted = 3,
        [PersianNameAttribute.PersianName("تماس ورودی در حال زنگ خوردن")] Ringing = 4,
        [PersianNameAttribute.PersianName("تماس خروجی درحال مکالمه")] OutCominigCallAnswered = 5,
        [PersianNameAttribute.PersianName("تماس خروجی پایان یافته")] OutCominigCallCompleted = 6,
        // Members EntityCache callers name.
        OutcomingCalling = 7,

    }

    /// <summary>
    /// No underlying type is given, so it is int with implicit values 0 to 5 in order. Unknown 0 is
    /// the default, Success is 4 and SqlServerIsOld is 5.
    /// </summary>
    public enum EnCreateDataBase
    {
        Unknown,
        serverConnectionStringError,
        databaseNameEmpty,
        DatabaseExists,
        Success,
        SqlServerIsOld
    }

    /// <summary>
    /// Rial is 0, so a currency field that was never set reads as Rial. Toman is the only other
    /// value.
    /// </summary>
    public enum EnCurreny : short
    {
        [PersianNameAttribute.PersianName("ریال")] Rial = 0,
        [PersianNameAttribute.PersianName("تومان")] Toman = 1
    }

    /// <summary>
    /// Receipt is 1 and Havale is 2, with no 0 member, so default(EnDepotReceiptType) is an unnamed
    /// value.
    /// </summary>
    public enum EnDepotReceiptType : short
    {
        [PersianNameAttribute.PersianName("رسید انبار")] Receipt = 1,
        [PersianNameAttribute.PersianName("حواله انبار")] Havale = 2,
    }

    /// <summary>
    /// None 0 is the default. The travel modes are 1 to 5.
    /// </summary>
    public enum EnDeviceTravel : short
    {
        [PersianNameAttribute.PersianName("نامشخص")] None = 0,
        [PersianNameAttribute.PersianName("هوایی")] Aerial = 1,
        [PersianNameAttribute.PersianName("شخصی")] Personal = 2,
        [PersianNameAttribute.PersianName("اتوبوس")] Bus = 3,
        [PersianNameAttribute.PersianName("قطار")] Train = 4,
        [PersianNameAttribute.PersianName("دریایی")] Marine = 5
    }

    /// <summary>
    /// Every number from 0 to 18 is used once, but not in declaration order: 0 to 8 come first,
    /// then 16 to 18, then 9 to 15 last. Enum.GetValues and Enum.GetNames return members sorted by
    /// value, so a list built from them differs in order from this declaration.
    /// </summary>
    public enum EnDiscountType : short
    {

        [PersianNameAttribute.PersianName("ثابت سبد خرید (درصد)")] OrderFixedPercent = 0,
        [PersianNameAttribute.PersianName("ثابت سبد خرید (مبلغ)")] OrderFixedPrice = 1,
        [PersianNameAttribute.PersianName("ثابت محصول (درصد)")] ProductFixedPercent = 2,
        [PersianNameAttribute.PersianName("ثابت محصول (مبلغ)")] ProductFixedPrice = 3,
        [PersianNameAttribute.PersianName("هدیه (اشانتیون)")] Gift = 4,
        // Kinds of a coupon line: a percent or an amount off, or the same given as a gift.
        [PersianNameAttribute.PersianName("درصد")] Percent = 5,
        [PersianNameAttribute.PersianName("مبلغ")] Price = 6,
        [PersianNameAttribute.PersianName("درصد هدیه")] PercentForGift = 7,
        [PersianNameAttribute.PersianName("مبلغ هدیه")] PriceForGift = 8,
        // The coupon window's "no discount" and its commission (wage) kinds.
        [PersianNameAttribute.PersianName("بدون تخفیف")] None = 16,
        [PersianNameAttribute.PersianName("درصد کارمزد")] PercentWage = 17,
        [PersianNameAttribute.PersianName("مبلغ کارمزد")] PriceWage = 18
        ,
        /// <summary>
        /// Amount through ProductMorror have no PersianName attribute. They fill the 9 to 15 gap
        /// between PriceForGift (8) and None (16).
        /// </summary>
        Amount = 9,
        Flat = 10,
        PerItem = 11,
        Percentage = 12,
        Morror = 13,
        ProductPercentage = 14,
        ProductMorror = 15
    }


    /// <summary>
    /// Backed by int with implicit values: ScaleOrder 0, which is the default, and ScaleWeight 1.
    /// </summary>
    public enum EnInvoiceOrderScaleDisplay
    {
        ScaleOrder,
        ScaleWeight,
    }

    /// <summary>
    /// The bug severities rise with their numbers, from LowBug 3 to CriticalBug 6, so level &gt;=
    /// HighBug selects the two most severe. Rejected and NewOptionRequest sit below every bug, and
    /// None 0 below them.
    /// </summary>
    public enum EnIssueReportingLevel : short
    {
        [PersianNameAttribute.PersianName("نامشخص")] None = 0,
        [PersianNameAttribute.PersianName("وارد نیست")] Rejected = 1,
        [PersianNameAttribute.PersianName("ویژگی جدید درخواستی")] NewOptionRequest = 2,
        [PersianNameAttribute.PersianName("خطای بی اهمیت")] LowBug = 3,
        [PersianNameAttribute.PersianName("خطای کم اهمیت")] MediumBug = 4,
        [PersianNameAttribute.PersianName("خطای مهم")] HighBug = 5,
        [PersianNameAttribute.PersianName("خطای مهلک")] CriticalBug = 6,
    }

    /// <summary>
    /// After None 0, the statuses run from 1 to 5 in declaration order, so their numbers can be
    /// compared to test how far along an issue is.
    /// </summary>
    public enum EnIssueReportingStatus : short
    {
        [PersianNameAttribute.PersianName("نامشخص")] None = 0,
        [PersianNameAttribute.PersianName("بررسی نشده")] notChecked = 1,
        [PersianNameAttribute.PersianName("دیده شده")] seen = 2,
        [PersianNameAttribute.PersianName("معلق")] pending = 3,
        [PersianNameAttribute.PersianName("در حال رفع خطا")] working = 4,
        [PersianNameAttribute.PersianName("خطا رفع شده")] done = 5
    }

    /// <summary>
    /// Implicit short values: None 0, Depot 1, PrdGroup 2, App 3 (the user's access to the kardex of all goods).
    /// </summary>
    public enum EnKardexAccessType : short
    {
        None,
        Depot,
        PrdGroup,
        App
    }

    /// <summary>
    /// Starts at 1, so 0 names no kind. Wage and the two wage-rule kinds continue the count at 3, 4
    /// and 5.
    /// </summary>
    public enum EnKhazaneMaster : short
    {
        [PersianNameAttribute.PersianName("دریافت")] Reception = 1,
        [PersianNameAttribute.PersianName("پرداخت")] Pardakht = 2,
        Wage = 3,
        // Kinds of bank wage rule DefaultWages names: core-banking transfers and card (import/export) transfers.
        Core = 4,
        ImportExport = 5
    }

    /// <summary>
    /// Each value is a single bit, so values can be ORed into one short. The enum has no [Flags]
    /// attribute, so ToString on a combination prints its number. For example, Cheque (2) | Depot
    /// (16) | بارکد (512) is 530. Test membership with (value &amp; Depot) != 0 or HasFlag.
    /// </summary>
    public enum EnLK_SpecialFacilities : short
    {
        /// <summary>
        /// None is 1 and occupies bit 0 like any facility, so ORing it into a set adds 1. The empty
        /// set is Nothing, at 0.
        /// </summary>
        [PersianNameAttribute.PersianName("بدون امکانات ویژه")] None = 1,
        [PersianNameAttribute.PersianName("چک-خزانه")] Cheque = 2,
        [PersianNameAttribute.PersianName("قسط و وام")] Aghsat = 4,
        [PersianNameAttribute.PersianName("مالی پیشرفته")] AdvancedFinance = 8,
        [PersianNameAttribute.PersianName("انبار پیشرفته")] Depot = 16,
        [PersianNameAttribute.PersianName("سرویس و خدمات پیشرفته")] Service = 32,
        [PersianNameAttribute.PersianName("سامانه امور مالیاتی")] Tax = 64,
        // The package names of LkService.AccountingPackageClass. A package that is one of the
        // facilities above shares its value; the others take the next free bits, the last one the
        // sign bit (short.MinValue, 0x8000), so all sixteen bits of the short are used.
        [PersianNameAttribute.PersianName("سامانه امور مالیاتی")] مالیاتی = Tax,
        /// <summary>
        /// Because these share numbers with the English-named members, Enum.GetName or ToString on
        /// a shared value such as 8 may return either name. A switch may list only one name of each
        /// pair.
        /// </summary>
        [PersianNameAttribute.PersianName("مالی پیشرفته")] پیشرفته_مالی = AdvancedFinance,
        [PersianNameAttribute.PersianName("چک-خزانه")] چک_و_سفته = Cheque,
        [PersianNameAttribute.PersianName("قسط و وام")] اقساط = Aghsat,
        [PersianNameAttribute.PersianName("انبار پیشرفته")] پيشرفته_موجودي_کالا = Depot,
        [PersianNameAttribute.PersianName("سرویس و خدمات پیشرفته")] سرويس = Service,
        /// <summary>
        /// The facilities without an English-named twin take the bits from 128 up to 16384, each
        /// double the one before.
        /// </summary>
        [PersianNameAttribute.PersianName("باسکول")] باسکول = 128,
        [PersianNameAttribute.PersianName("شماره گیر")] شماره_گیر = 256,
        [PersianNameAttribute.PersianName("بارکد")] بارکد = 512,
        [PersianNameAttribute.PersianName("باشگاه مشتریان")] باشگاه_مشتريان = 1024,
        [PersianNameAttribute.PersianName("شماره سریالی")] شماره_سريالي = 2048,
        [PersianNameAttribute.PersianName("چند نرخی ارزی")] چند_نرخی_ارزی = 4096,
        [PersianNameAttribute.PersianName("تلفن گویا")] تلفن_گويا = 8192,
        [PersianNameAttribute.PersianName("تولید")] توليد = 16384,
        /// <summary>
        /// short.MinValue is -32768, so any set that contains this bit is negative. Test bits with
        /// &amp;, never with value &gt; 0. All sixteen bits ORed together give -1.
        /// </summary>
        [PersianNameAttribute.PersianName("بایگانی مدارک")] بایگانی_مدارک = short.MinValue,
        // No facility at all (AccountingPackageClass, 028).
        Nothing = 0,
    }

    /// <summary>
    /// Menu 0 is the default item type. Card is 1, and Product (2) has no PersianName attribute.
    /// </summary>
    public enum EnMenuItemType : short
    {
        [PersianNameAttribute.PersianName("Menu")] Menu = 0,
        [PersianNameAttribute.PersianName("Card")] Card = 1,
        // Members EntityCache callers name.
        Product = 2,

    }

    /// <summary>
    /// Starts at 1, so default(EnMenuType) is 0, which no member names.
    /// </summary>
    public enum EnMenuType : short
    {
        [PersianNameAttribute.PersianName("Dynamic")] Dynamic = 1,
        [PersianNameAttribute.PersianName("Static")] Static = 2,
        [PersianNameAttribute.PersianName("Product")] Product = 3,
        [PersianNameAttribute.PersianName("POS")] POS = 4
    }

    /// <summary>
    /// Instant has no explicit number and takes 4, one past None (3). TelegramDirect at 0 is the
    /// default, not None.
    /// </summary>
    public enum EnMessageSendType : short
    {
        TelegramDirect = 0,
        TelegramGroup = 1,
        TelegramChanel = 2,
        None = 3,
        // Members the main server (Server.Core) names.
        Instant
    }

    /// <summary>
    /// None to Four equal the level numbers 0 to 4. The members from H (5) to Everything (13)
    /// continue the count with no gaps, so a value above 4 is not a count of levels.
    /// </summary>
    public enum EnMoeinTafsilRelationLevel : short
    {
        None = 0,
        One = 1,
        Two = 2,
        Three = 3,
        Four = 4,
        // Members EntityCache callers name.
        H = 5,
        MoeinLevel = 6,
        MoeinOnly = 7,
        MoeinWithTafsilLevel1 = 8,
        MoeinWithTafsilLevel2 = 9,
        MoeinWithTafsilLevel3 = 10,
        // Named by the marketer pick (UCBazaryab).
        Local = 11,
        // Named by the assurance cheque windows' party pick (FRMTafsil_Main lists every level for them).
        TafsilGardan = 12,
        Everything = 13,

    }

    /// <summary>
    /// None 0 is the default. The other three kinds are 1 to 3.
    /// </summary>
    public enum EnOrderBarcodeDetect : short
    {
        [PersianNameAttribute.PersianName("بی اثر")] None = 0,
        [PersianNameAttribute.PersianName("نمایش اطلاعات فاکتور")] LoadOrder = 1,
        [PersianNameAttribute.PersianName("تغییر وضعیت فاکتور به وضعیت بعد")] ChangeStatus = 2,
        [PersianNameAttribute.PersianName("نمایش سوال به صورت موردی")] AskQuestion = 3
    }

    /// <summary>
    /// None 0 is the default. The two detail kinds are 1 and 2.
    /// </summary>
    public enum EnOrderDetailType : short
    {
        [PersianNameAttribute.PersianName("None")] None = 0,
        [PersianNameAttribute.PersianName("زیر نقطه سفارش")] UnderOrderPoint = 1,
        [PersianNameAttribute.PersianName("موجودی منفی")] NegativeAmount = 2
    }

    /// <summary>
    /// Months are zero-based: the calendar month number is the value plus one, so Mehr 6 is month 7
    /// and Esfand 11 is month 12. A one-based month number must have 1 subtracted before it is cast
    /// to this enum.
    /// </summary>
    public enum EnPersianMonth : short
    {
        [PersianNameAttribute.PersianName("فروردین")] Farvadin = 0,
        [PersianNameAttribute.PersianName("اردیبهشت")] Ordibehesht = 1,
        [PersianNameAttribute.PersianName("خرداد")] Khordad = 2,
        [PersianNameAttribute.PersianName("تیر")] Tir = 3,
        [PersianNameAttribute.PersianName("مرداد")] Mordad = 4,
        [PersianNameAttribute.PersianName("شهریور")] Shahrivar = 5,
        [PersianNameAttribute.PersianName("مهر")] Mehr = 6,
        [PersianNameAttribute.PersianName("آبان")] Aban = 7,
        [PersianNameAttribute.PersianName("آذر")] Azar = 8,
        [PersianNameAttribute.PersianName("دی")] Dey = 9,
        [PersianNameAttribute.PersianName("بهمن")] Bahman = 10,
        [PersianNameAttribute.PersianName("اسفند")] Esfand = 11,
    }

    /// <summary>
    /// None 0 is the default. The kinds with explicit numbers run from 1 to 7, and the later names
    /// reuse or extend that range.
    /// </summary>
    public enum EnPersonLeaveKind : short
    {
        [PersianNameAttribute.PersianName("مشخص نشده")] None = 0,
        [PersianNameAttribute.PersianName("استعلاجی")] Estelaji = 1,
        [PersianNameAttribute.PersianName("استحقاقی")] Estehghaghi = 2,
        [PersianNameAttribute.PersianName("تشویقی")] Tashvighi = 3,
        [PersianNameAttribute.PersianName("بدون حقوق")] BiHoghogh = 4,
        [PersianNameAttribute.PersianName("ماموریت")] Mission = 5,
        // A whole day's leave, the kind the time-attendance contract's leave balance counts (063's Morakhasidaily).
        [PersianNameAttribute.PersianName("مرخصی روزانه")] ROOZMORAKHASI = 6,
        // The hours of leave typed into a day of attendance (063's Person.CalculateVacationsAsync).
        [PersianNameAttribute.PersianName("ساعتی")] Hourly = 7,
        // The kinds of a leave request from the mobile app (EntityCache's AttPersonLeaveBusiness), which the daily
        // leave window maps onto leave types.
        HourLeave = Hourly,
        /// <summary>
        /// Being aliases, HourLeave (7) and DayLeave (6) compare equal to Hourly and ROOZMORAKHASI,
        /// and they cannot appear as switch cases beside them.
        /// </summary>
        DayLeave = ROOZMORAKHASI,
        /// <summary>
        /// Erand, Hoghoghi and Multi have no PersianName attribute. They continue the count at 8 to
        /// 10, after Hourly (7).
        /// </summary>
        Erand = 8,
        Hoghoghi = 9,
        Multi = 10,
    }

    /// <summary>
    /// Pending is 0, so a request whose status was never set reads as pending.
    /// </summary>
    public enum EnPersonLeaveStatus : short
    {
        [PersianNameAttribute.PersianName("در انتظار تایید مدیر")] Pending = 0,
        [PersianNameAttribute.PersianName("رد شده")] Failed = 1,
        [PersianNameAttribute.PersianName("پذیرفته شده")] Accepted = 2,
        [PersianNameAttribute.PersianName("حذف شده")] Deleted = 3,
        // Members the main server (Server.Core) names.
        OnWayToAdminPanel,
        /// <summary>
        /// With no explicit numbers, OnWayToAdminPanel takes 4 and WaitingCheck takes 5, counting
        /// on from Deleted (3).
        /// </summary>
        WaitingCheck,
        // The names the leave-request windows give the statuses, and the two states they list beside accepted and
        // pending: a request the manager edited, and one that came from the mobile app.
        Confirm = Accepted,
        Reject = Failed,
        Removed = Deleted,
        Remved = Deleted,
        Edited,
        FromMobile
    }

    /// <summary>
    /// Hourly 0 is the default. NONE sits at 2 between the two leave lengths and the later kinds,
    /// which take 3 and 4.
    /// </summary>
    public enum EnPersonLeaveType : short
    {
        [PersianNameAttribute.PersianName("ساعتی")] Hourly = 0,
        [PersianNameAttribute.PersianName("روزانه")] Daily = 1,
        // Members EntityCache callers name.
        NONE = 2,
        // A whole working day's leave, as the time-attendance daily leaves are loaded (063's Morakhasidaily).
        MORAKHASIROOZJOB = 3,
        // Leave with pay, as the hours of leave typed into a day of attendance are sent (063's Person.CalculateVacationsAsync).
        [PersianNameAttribute.PersianName("با حقوق")] Salari = 4,

    }

    /// <summary>
    /// Backed by int. Customer 0 is the default person type.
    /// </summary>
    public enum EnPersonType : int
    {
        [PersianNameAttribute.PersianName("شخص")] Customer = 0,
        [PersianNameAttribute.PersianName("بازاریاب")] Visitor = 1,
        [PersianNameAttribute.PersianName("سوپروایزر")] Supervisor = 2
    }

    /// <summary>
    /// The field values are single bits that can be combined; for example, Code | Name is 18.
    /// AllFields is the bit 1 on its own, not the union of the others. The enum has no [Flags]
    /// attribute, so a combination prints as its number.
    /// </summary>
    public enum EnProductIndex : short
    {
        AllFields = 1,
        Code = 2,
        Description = 4,
        NameAndCode = 8,
        Name = 16,
        T1 = 32,
        T2 = 64,
        T3 = 128,
        T4 = 256,
        T5 = 512,
        T6 = 1024,
        T7 = 2048,
        T8 = 4096,
        // No index field chosen.
        None = 0,
        // Saved since it was last indexed: waits for the indexer to choose its fields.
        Need = 8192
    }

    /// <summary>
    /// SimpleProduct 0 is the default kind. The kinds run from 0 to 5 with no gaps.
    /// </summary>
    public enum EnProductKind : short
    {
        [PersianNameAttribute.PersianName("کالای عمومی (ساده)")] SimpleProduct = 0,
        [PersianNameAttribute.PersianName("خدمات")] Service = 1,
        [PersianNameAttribute.PersianName("کالای مرکب")] CompositeProduct = 2,
        [PersianNameAttribute.PersianName("تنوع کالایی")] Variation = 3,
        // A service whose cost rows are grouped under it (JallaLio's order lines).
        [PersianNameAttribute.PersianName("خدمات هزینه ای")] ServicesHazine = 4,
        // The kind frmProductDialog's gold option returns.
        [PersianNameAttribute.PersianName("طلا و جواهر")] Gold = 5,
    }

    /// <summary>
    /// Backed by int with no 0 member, so default(EnProductNameType) is an unnamed value.
    /// </summary>
    public enum EnProductNameType : int
    {
        [PersianNameAttribute.PersianName("عنوان مالیاتی کالا")] Tax = 1,
        [PersianNameAttribute.PersianName("عنوان کالا روی بارکد")] BarcodeName = 2

    }

    /// <summary>
    /// Standard 0 is the default. WithHeadingInfo (2) has no PersianName attribute.
    /// </summary>
    public enum EnRasGiriType : short
    {
        [PersianNameAttribute.PersianName("استاندارد")] Standard = 0,
        [PersianNameAttribute.PersianName("بدون راس")] WithOut_Heading_Up = 1,
        // Members EntityCache callers name.
        WithHeadingInfo = 2,

    }

    /// <summary>
    /// Only the numbers 0 to 5 exist, and every extra name equals ByRequest (0) or Continuously
    /// (1). Enum.Parse accepts any of these names, but ToString on 1 may return any of the eight
    /// names for that value. Enum.GetValues yields fourteen entries for six distinct numbers.
    /// </summary>
    public enum EnReadWeightType : short
    {
        [PersianNameAttribute.PersianName("به در خواست کاربر")] ByRequest = 0,
        [PersianNameAttribute.PersianName("به صورت پیوسته")] Continuously = 1,
        // The kinds the scale programs (018 ScaleWirelessApi, 060 ScaleService) name: the same two under their names,
        [PersianNameAttribute.PersianName("به صورت پیوسته")] Continous = Continuously,
        [PersianNameAttribute.PersianName("به صورت پیوسته")] Continues = Continuously,
        [PersianNameAttribute.PersianName("به صورت پیوسته")] CONTINUOUS = Continuously,
        [PersianNameAttribute.PersianName("به صورت پیوسته")] Enable = Continuously,
        [PersianNameAttribute.PersianName("به صورت پیوسته")] Auto = Continuously,
        [PersianNameAttribute.PersianName("به صورت پیوسته")] ByAuto = Continuously,
        [PersianNameAttribute.PersianName("به صورت پیوسته")] NonStop = Continuously,
        [PersianNameAttribute.PersianName("به در خواست کاربر")] Idle = ByRequest,
        // and the scales that send on request or by themselves, only a stable weight, every few seconds, or only the weight.
        [PersianNameAttribute.PersianName("به در خواست یا خودکار")] ByRequestOrSpontaneously = 2,
        [PersianNameAttribute.PersianName("وزن ثابت")] StableWeight = 3,
        [PersianNameAttribute.PersianName("هر چند ثانیه")] BySecounds = 4,
        [PersianNameAttribute.PersianName("فقط خواندن وزن")] OnlyReadWeight = 5
    }

    /// <summary>
    /// None 0 is the default. The reasons are 1 to 4.
    /// </summary>
    public enum EnReasonTravel : short
    {
        [PersianNameAttribute.PersianName("نامشخص")] None = 0,
        [PersianNameAttribute.PersianName("تحصیل")] Education = 1,
        [PersianNameAttribute.PersianName("تفریح")] Recreation = 2,
        [PersianNameAttribute.PersianName("سفر کاری")] BusinessTrip = 3,
        [PersianNameAttribute.PersianName("سایر")] More = 4
    }

    /// <summary>
    /// None 0 is the default. Round, Ceiling and Floor follow at 1, 2 and 3.
    /// </summary>
    public enum EnRoundDecimal : short
    {
        None = 0,
        Round = 1,
        Ceiling = 2,
        Floor = 3,

    }

    /// <summary>
    /// Backed by int and one-based, from Spring 1 to Winter 4, so default(EnSeason) is unnamed. A
    /// zero-based season index needs 1 added before the cast.
    /// </summary>
    public enum EnSeason : int
    {
        [PersianNameAttribute.PersianName("بهار")] Spring = 1,
        [PersianNameAttribute.PersianName("تابستان")] Summer = 2,
        [PersianNameAttribute.PersianName("پاییز")] Fall = 3,
        [PersianNameAttribute.PersianName("زمستان")] Winter = 4,
    }

    /// <summary>
    /// Web 0 is the default sender type.
    /// </summary>
    public enum EnSmsSenderType : short
    {
        [PersianNameAttribute.PersianName("سامانه اینترنتی")] Web = 0,
        [PersianNameAttribute.PersianName("سیم کارت")] Gsm = 1,
        [PersianNameAttribute.PersianName("SmsBan")] SmsBan = 2
    }


    /// <summary>
    /// Starts at 1, so 0 matches no authentication mode.
    /// </summary>
    public enum EnSqlAuthenticationMode : short
    {
        [PersianNameAttribute.PersianName("WindowsAuthentication")] WindowsAuthentication = 1,
        [PersianNameAttribute.PersianName("SqlServerAuthentication")] SqlServerAuthentication = 2
    }

    /// <summary>
    /// NextBiggest has no explicit number and takes 2, between FillGaps (1) and No (3).
    /// </summary>
    public enum EnSuggestionType : int
    {
        [PersianNameAttribute.PersianName("پر کردن کدهای خالی")] FillGaps = 1,
        [PersianNameAttribute.PersianName("بزرگترین عدد بعدی")] NextBiggest,
        [PersianNameAttribute.PersianName("بدون پیشنهاد")] No = 3
    }

    /// <summary>
    /// Floating 0 is the default group type.
    /// </summary>
    public enum EnTafsilGroupType : short
    {
        [PersianNameAttribute.PersianName("شناور")] Floating = 0,
        [PersianNameAttribute.PersianName("وابسته")] Related = 1
    }

    /// <summary>
    /// Disable 0 is the default and is distinct from None 1. TypeOne to TypeThree are 2 to 4, each
    /// one more than its ordinal, and Auto is 5.
    /// </summary>
    public enum EnTaxBillType : int
    {
        [PersianNameAttribute.PersianName("غیرفعال")] Disable = 0,
        [PersianNameAttribute.PersianName("بدون تنظیم")] None = 1,
        [PersianNameAttribute.PersianName("نوع اول")] TypeOne = 2,
        [PersianNameAttribute.PersianName("نوع دوم")] TypeTwo = 3,
        [PersianNameAttribute.PersianName("نوع سوم")] TypeThree = 4,
        [PersianNameAttribute.PersianName("خودکار")] Auto = 5
    }

    /// <summary>
    /// Backed by int and one-based, from 1 to 4, so default(EnTaxInvoiceSubject) is an unnamed
    /// value.
    /// </summary>
    public enum EnTaxInvoiceSubject : int
    {
        [PersianNameAttribute.PersianName("فروش")] Sell = 1,
        [PersianNameAttribute.PersianName("اصلاحی")] Edit = 2,
        [PersianNameAttribute.PersianName("ابطالی")] Delete = 3,
        [PersianNameAttribute.PersianName("برگشت از فروش")] BackSell = 4
    }

    /// <summary>
    /// None 0 is the default, meaning no template chosen. The templates run from 1 to 8 with no
    /// gaps.
    /// </summary>
    public enum EnTaxInvoiceTemplate : int
    {
        [PersianNameAttribute.PersianName("انتخاب نشده")] None = 0,
        [PersianNameAttribute.PersianName("فروش")] Sell = 1,
        [PersianNameAttribute.PersianName("فروش ارزی")] DecimalSell = 2,
        [PersianNameAttribute.PersianName("صورتحساب طلا، جواهر و پلاتین")] Jewelry = 3,
        [PersianNameAttribute.PersianName("الگوی 4 پیمانکاری")] Contracting = 4,
        [PersianNameAttribute.PersianName("قبوض خدماتی")] UtilityBills = 5,
        [PersianNameAttribute.PersianName("بلیط هواپیما")] Airfare = 6,
        [PersianNameAttribute.PersianName("صادرات")] Export = 7,
        [PersianNameAttribute.PersianName("فرم مالیاتی")] TaxForm = 8,

    }

    /// <summary>
    /// Values run from 0 to 13 with no gaps. None 0 is the default, and NotSet 13 is a separate
    /// value that never compares equal to None.
    /// </summary>
    public enum EnTaxResult : short
    {
        [PersianNameAttribute.PersianName("ارسال نشده")] None = 0,
        [PersianNameAttribute.PersianName("ارسال شده")] Sent = 1,
        [PersianNameAttribute.PersianName("تایید شده")] Accepted = 2,
        [PersianNameAttribute.PersianName("رد شده")] Failed = 3,
        [PersianNameAttribute.PersianName("یافت نشد")] NotFound = 4,
        // Members EntityCache callers name.
        Error = 5,
        HasSeen = 6,
        IndexingSend = 7,
        ReferredToTaxSystem = 8,
        Success = 9,
        // Members the order list (033) names.
        WaitReceive = 10,
        HaveError = 11,
        // Answered with no error, not yet confirmed (JallaLio's tax result tracking).
        Question = 12,
        // No result chosen: the report's tax-result filter is off (UcTaxResault).
        NotSet = 13,


    }

    /// <summary>
    /// Cash_Etebar is 3, which equals Cash (1) | Etebar (2), even though the enum has no [Flags]
    /// attribute.
    /// </summary>
    public enum EnTaxTasvieMethod : int
    {
        [PersianNameAttribute.PersianName("نقد")] Cash = 1,
        [PersianNameAttribute.PersianName("نسیه")] Etebar = 2,
        [PersianNameAttribute.PersianName("نقد/نسیه")] Cash_Etebar = 3
    }

    /// <summary>
    /// HardwareToken 0 is the default token type.
    /// </summary>
    public enum EnTaxTokenType : int
    {
        [PersianNameAttribute.PersianName("توکن سخت افزاری")] HardwareToken = 0,
        [PersianNameAttribute.PersianName("توکن نرم افزاری تایید شده")] SoftwareToken = 1
    }

    /// <summary>
    /// Contains is 1 and NotContains is 2. 0 names neither, so default(EnTaxType) fails
    /// Enum.IsDefined.
    /// </summary>
    public enum EnTaxType : short
    {
        [PersianNameAttribute.PersianName("مشمول")] Contains = 1,
        [PersianNameAttribute.PersianName("معاف")] NotContains = 2
    }

    /// <summary>
    /// Dark 0 is the default theme.
    /// </summary>
    public enum EnTheme : short
    {
        [PersianNameAttribute.PersianName("Dark")] Dark = 0,
        [PersianNameAttribute.PersianName("Light")] Light = 1,
    }

    /// <summary>
    /// GiftPackageForProduct 0 is the default.
    /// </summary>
    public enum EnTypeChose : short
    {
        [PersianNameAttribute.PersianName("برای هر کالا ،هدیه خاص")] GiftPackageForProduct = 0,
        [PersianNameAttribute.PersianName("انتخاب هدیه به عهده خریدار")] SelectGiftByCustomer = 1
    }

    /// <summary>
    /// None 0 is the default.
    /// </summary>
    public enum EnTypePost : short
    {
        [PersianNameAttribute.PersianName("هیچکدام")] None = 0,
        [PersianNameAttribute.PersianName("تصویر")] Image = 1,
        [PersianNameAttribute.PersianName("صفحه وب")] WebPage = 2
    }

    /// <summary>
    /// None 0 is the default. From Daily 1 to Yearly 5, a larger number names a longer period, so
    /// periods can be ordered by value.
    /// </summary>
    public enum EnVisitPeriod : short
    {
        [PersianNameAttribute.PersianName("None")] None = 0,
        [PersianNameAttribute.PersianName("روزانه")] Daily = 1,
        [PersianNameAttribute.PersianName("هفتگی")] Weekly = 2,
        [PersianNameAttribute.PersianName("ماهانه")] Monthly = 3,
        [PersianNameAttribute.PersianName("فصلی")] Seasonal = 4,
        [PersianNameAttribute.PersianName("سالانه")] Yearly = 5
    }

    /// <summary>How a new person's code is made (033 FrmCustomerNew): typed, always the next number, or tied to the group's range.</summary>
    public enum EnTafsilNumberCreatedMethod : short
    {
        None = 0,
        Manual = 1,
        Auto_AlwaysIncremental = 2,
        Auto_TiedCodeGroup = 3
    }

    /// <summary>
    /// Price 0 is the default method, and Percent is 1.
    /// </summary>
    public enum EnWageCalculationMethod : short
    {
        [PersianNameAttribute.PersianName("مبلغ ثابت")] Price = 0,
        [PersianNameAttribute.PersianName("درصد")] Percent = 1,

    }

    /// <summary>
    /// None 0 is the default. The wage kinds run from 1 to 10 with no gaps.
    /// </summary>
    public enum EnWageType : short
    {
        [PersianNameAttribute.PersianName("نامشخص")] None = 0,
        [PersianNameAttribute.PersianName("کارت به کارت")] Card = 1,
        [PersianNameAttribute.PersianName("حواله درون بانکی")] InternalHavale = 2,
        [PersianNameAttribute.PersianName("انتقال وجه پایا (شخصی)")] Paya_Personal = 3,
        [PersianNameAttribute.PersianName("انتقال وجه پایا (گروهی)")] Paya_Group = 4,
        [PersianNameAttribute.PersianName("انتقال وجه ساتنا")] Satna = 5,
        [PersianNameAttribute.PersianName("کارتخوان")] Poss = 6,
        [PersianNameAttribute.PersianName("درخواست عملیات")] OperationRequest = 7,
        [PersianNameAttribute.PersianName("فعال سازی پرداخت")] OperationToPayActivation = 8,
        [PersianNameAttribute.PersianName("در انتظار پرداخت")] OperationToPayWait = 9,
        [PersianNameAttribute.PersianName("مبلغ خروجی")] Amount_Out = 10,
    }
    /// <summary>
    /// Backed by int, with 3 and 4 unused. Each response is its request plus one: SaveRequest 1
    /// goes with SaveResponse 2, and ReadRequest 5 with ReadResponse 6. Reset is 7.
    /// </summary>
    public enum EntitySyncActions
    {
        [PersianNameAttribute.PersianName("نامشخص")] Unknown = 0,
        [PersianNameAttribute.PersianName("درخواست ذخیره")] SaveRequest = 1,
        [PersianNameAttribute.PersianName("پاسخ به درخواست ذخیره")] SaveResponse = 2,
        [PersianNameAttribute.PersianName("درخواست خواندن")] ReadRequest = 5,
        [PersianNameAttribute.PersianName("سینک")] ReadResponse = 6,
        [PersianNameAttribute.PersianName("ریست")] Reset = 7,

    }
    /// <summary>
    /// Zero-based: Level1 is 0 and Level2 is 1, so the level number is the value plus one and
    /// default is Level1.
    /// </summary>
    public enum HesabyarLevel : short
    {
        [PersianNameAttribute.PersianName("سطح یک")] Level1 = 0,
        [PersianNameAttribute.PersianName("سطح دو")] Level2 = 1
    }

    /// <summary>
    /// Binary has no explicit number and takes 2, one past Json. None 0 is the default.
    /// </summary>
    public enum SybenixRealTimeType : short
    {
        None = 0,
        Json = 1,
        Binary
    }

    #endregion
}
