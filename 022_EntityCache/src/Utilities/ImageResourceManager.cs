using PacketParser.Entities;

namespace EntityCache.Utilities
{
    /// <summary>
    /// کلیه شی هایی که از تصاویر درون سیستم استفاده میشوند می بایست از طریق این کلاس بارگذاری شوند
    /// تاتطابق عکس ها بر روی هر دو حالت دارک و لایت نمایش داده شوند
    /// ** در صورت افزودن جدول با تصاویری که میبایست در مصورت دارک و لایت نمایش داده شوند می بایست به صورت استتیک به این کلاس فراخوانی
    /// و در کلاس های دیگر استفاده شوند
    /// </summary>
    public class ImageResourceManager
    {
        /// <summary>
        /// بارگذاری تصویر مربوط به پیشوند فاکتور که افزایش یافته در جدول فاکتور
        /// </summary>
        public static byte[] OrderIncreaseImage { get; set; }
        /// <summary>
        /// بارگذاری تصویر مربوط به پیشوند فاکتور که کاهش یافته در جدول فاکتور
        /// </summary>
        public static byte[] OrderDecreaseImage { get; set; }
        /// <summary>
        /// بارگذاری تصویر مربوط به پیشوند فاکتور حذف شده  در جدول فاکتور
        /// </summary>
        public static byte[] OrderDeleteImage { get; set; }
        /// <summary>
        /// تصویر مربوط به پارامتر منبع حسابداری
        /// </summary>
        public static byte[] SourceAccounting { get; set; }
        /// <summary>
        /// تصویر مربوط به پارامتر منبع باجه
        /// </summary>
        public static byte[] SourceBaje { get; set; }
        /// <summary>
        /// تصویر مربوط به پارامتر منبع حسابیار
        /// </summary>
        public static byte[] SourceHesabYar { get; set; }
        /// <summary>
        /// تصویر مربوط به پارامتر منبع سفارش گیر
        /// </summary>
        public static byte[] SourceSefareshGir { get; set; }
        /// <summary>
        /// بارگذاری تصویر منبع ثبت  در دیتا بیس بورد پرس
        /// </summary>
        public static byte[] SourceWordPress { get; set; }
        /// <summary>
        /// بارگذاری تصویر منبع ثبت در دیتا بیس سی آر ام
        /// </summary>
        public static byte[] SourceCrm { get; set; }
        /// <summary>
        /// بارگذاری تصویر منبع ثبت در دیتا بیس مدیریت
        /// </summary>
        public static byte[] SourceDepartment { get; set; }

        /// <summary>
        /// Every property here is static with a public setter, so all readers share the same bytes.
        /// Each stays null until something assigns it, because nothing in this class loads images.
        /// </summary>
        public static byte[] Attached { get; set; }

        /// <summary>
        /// CustomerRoleModel.ServerStatusImage chooses among these five. ServerStatusNone is its
        /// fallback for any status it does not match.
        /// </summary>
        public static byte[] ServerStatusNone { get; set; }
        public static byte[] ServerStatusSent { get; set; }
        public static byte[] ServerStatusSentError { get; set; }
        public static byte[] ServerStatusDelivered { get; set; }
        public static byte[] ServerStatusDeliveryFailed { get; set; }
        public static byte[] SanadStatusMovaghat { get; set; }
        public static byte[] SanadStatusDaemi { get; set; }

        public static byte[] ShowMoreDetail { get; set; }
        public static byte[] ShowMoreDetail2 { get; set; }
        public static byte[] HideMoreDetail { get; set; }
        public static byte[] InTemplate { get; set; }
        public static byte[] OutOfTemplate { get; set; }
        public static byte[] MenuInsert { get; set; }
        public static byte[] MenuUpdate { get; set; }
        public static byte[] MenuDelete { get; set; }
        public static byte[] ChequeAvalDore { get; set; }
        public static byte[] ChequeDuringDore { get; set; }
        public static byte[] EditImage { get; set; }

        //مالیات
        /// <summary>
        /// تصویر مربوط به وضعیت در حال ثبت مودیان
        /// </summary>
        public static byte[] TaxPendingImage { get; set; }
        /// <summary>
        /// تصویر مربوط به وضعیت ارسال شده با ارور مودیان 
        /// </summary>
        public static byte[] TaxFailedImage { get; set; }
        /// <summary>
        /// تصویر مربوط به وضعیت با موفقیت ثبت شده مودیان
        /// </summary>
        public static byte[] TaxAcceptedImage { get; set; }
        /// <summary>
        /// تصویر مربوط به وضعیت ارسال نشده مودیان
        /// </summary>
        public static byte[] TaxNotSentImage { get; set; }

        //وضعیت تماس
        public static byte[] MissedCall { get; set; }
        /// <summary>
        /// Call-state images form a set together with MissedCall above.
        /// </summary>
        public static byte[] IncomingCallAnswered { get; set; }
        public static byte[] IncomingCallCompleted { get; set; }
        public static byte[] Ringing { get; set; }
        public static byte[] OutCominigCallAnswered { get; set; }
        public static byte[] OutCominigCallCompleted { get; set; }
        public static byte[] DepotReceiptEdit { get; set; }
        public static byte[] DepotReceiptDelete { get; set; }

        /// <summary>
        /// Ticket action images have one property per action.
        /// </summary>
        public static byte[] TicketSeeImage { get; set; }
        public static byte[] TicketAnswerImage { get; set; }
        public static byte[] TicketStatusImage { get; set; }
        public static byte[] TicketDeleteImage { get; set; }

        /// <summary>
        /// This is a separate property from ServerStatusNone. Assigning one does not set the other,
        /// and CustomerRoleModel reads only ServerStatusNone.
        /// </summary>
        public static byte[] ServerStatus_None { get; set; }

        //عکس بانک ها
        public static byte[] BankLogo_Dey { get; set; }
        /// <summary>
        /// Bank logos have no lookup by key. Each bank is its own property, so adding a bank means
        /// adding a property and referencing it by name.
        /// </summary>
        public static byte[] BankLogo_EghtesadTelvebex { get; set; }
        public static byte[] BankLogo_Gardeshgari { get; set; }
        public static byte[] BankLogo_IranZamin { get; set; }
        public static byte[] BankLogo_KarAfarin { get; set; }
        public static byte[] BankLogo_Keshavarzi { get; set; }
        public static byte[] BankLogo_Markazi { get; set; }
        public static byte[] BankLogo_Maskan { get; set; }
        public static byte[] BankLogo_MehrIran { get; set; }
        public static byte[] BankLogo_Mellat { get; set; }
        public static byte[] BankLogo_Melli { get; set; }
        public static byte[] BankLogo_Parsian { get; set; }
        public static byte[] BankLogo_Pasargad { get; set; }
        public static byte[] BankLogo_Post { get; set; }
        public static byte[] BankLogo_Refah { get; set; }
        public static byte[] BankLogo_Resalat { get; set; }
        public static byte[] BankLogo_Saderat { get; set; }
        public static byte[] BankLogo_Saman { get; set; }
        public static byte[] BankLogo_SanadMadan { get; set; }
        public static byte[] BankLogo_Sepah { get; set; }
        public static byte[] BankLogo_Sarmaye { get; set; }
        public static byte[] BankLogo_Shahr { get; set; }
        public static byte[] BankLogo_Sina { get; set; }
        public static byte[] BankLogo_Tejarat { get; set; }
        public static byte[] BankLogo_ToseeSaderat { get; set; }
        public static byte[] BankLogo_ToseeTaavon { get; set; }

        //Main Window
        public static byte[] Telephone { get; set; }
        public static byte[] Link { get; set; }
        public static byte[] UnLink { get; set; }


        //نوار وضعیت
        public static byte[] ConnectionImageDisconnect { get; set; }
        /// <summary>
        /// Connection images make up a three-state set with ConnectionImageDisconnect above.
        /// </summary>
        public static byte[] ConnectionImageConnected { get; set; }
        public static byte[] ConnectionImageConnecting { get; set; }

        /// <summary>
        /// IsSend and IsNotSend are a two-state pair.
        /// </summary>
        public static byte[] IsSend { get; set; }
        public static byte[] IsNotSend { get; set; }

        /// <summary>
        /// There is one image per POS-to-PC terminal kind. PosToPcNone covers the case with no
        /// terminal.
        /// </summary>
        public static byte[] PosToPcNone { get; set; }
        public static byte[] PosToPcParsian { get; set; }
        public static byte[] PosToPcMelbeza { get; set; }
        public static byte[] PosToPcPardakhtTelvebex { get; set; }
        public static byte[] PosToPcSamaKishTcp { get; set; }
        public static byte[] PosToPcMabnaCard { get; set; }
        public static byte[] PosToPcAsanPardakht { get; set; }
        public static byte[] PosToPcBehPardakhtTcpv3 { get; set; }
        public static byte[] PosToPcBelrotor_BlueBird { get; set; }


        /// <summary>
        /// Open invoice action images cover add, edit, delete and settlement.
        /// </summary>
        public static byte[] OpenInvoiceAdd { get; set; }
        public static byte[] OpenInvoiceEdit { get; set; }
        public static byte[] OpenInvoiceDelete { get; set; }
        public static byte[] OpenInvoiceSettlement { get; set; }
        public static byte[] OpenInvoiceNotSettled { get; set; }
        public static byte[] OpenInvoiceNotReceived { get; set; }
        /// <summary>فلش سبز رو به بالا و قرمز رو به پایین برای افزایش و کاهش</summary>
        public static byte[] UpGreen { get; set; }
        public static byte[] DownRed { get; set; }
        public static byte[] Information { get; set; }

        public static byte[] MatchCompare { get; set; }
    }
}
