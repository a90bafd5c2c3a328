using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.LkService
{
    /// <summary>
    /// اطلاعات دمو
    /// </summary>
    public class LkDemoInformation
    {
        /// <summary>
        /// نسخه دمو است یا خیر
        /// </summary>
        public bool IsDemo { get; set; }

        /// <summary>
        /// پیغام کوتاه شده
        /// </summary>
        public string TinyErrorCode { get; set; }
    }

    /// <summary>
    /// Licence state carried between client and server. Activation-code strings default to ""
    /// rather than null.
    /// </summary>
    public class LockInformation
    {
        //آخرین تاریخ منقضی شدن سرور استان ارسالی
        public DateTime? X12Mx { get; set; }
        //جمع کل اعتبار استان در سرور استان
        public int X125 { get; set; }
        //سریال مجوز
        public long LkSerial { get; set; }
        //حالت دمو
        public bool IsDemo { get; set; }
        //لیست توزیع کنندگانی که در سیستم ثبت شده اند
        private string _clientSet;
        /// <summary>
        /// Holds the distributors as one string, not as a list.
        /// </summary>
        public string ClientSet { get => _clientSet; set => _clientSet = value; }

        //تعداد دفعاتی که برنامه دمو اجرا شده است
        public int NumberOfDemoRun { get; set; } = 0;
        //شماره سریال نرم افزاری
        public string SoftwareSerialAccounting { get; set; } = "";
        //شماره سریال سخت افزاری
        public string SoftwareSerialScale { get; set; } = "";
        //شماره سریال سخت افزاری
        public string SoftwareSerialHozor { get; set; } = "";
        //کد فعال سازی نرم افزار حسابداری
        public string AccountingActivationCode { get; set; } = "";
        //کد فعال سازی نرم افزار تولید 
        public string TolidActivationCode { get; set; } = "";
        //کد فعال سازی نرم افزار بارکد
        public string BarcodeActivationCode { get; set; } = "";
        //کد فعال سازی باسکول
        public string ScaleActivationCode { get; set; } = "";
        //کد فعال سازی شماره گیر
        public string CallerIdActivationCode { get; set; } = "";
        //کد فعال سازی امکانات ویژه
        public string SpecialActivationCode { get; set; } = "";
        //کد فعال سازی حقوق پویا
        public string HoghoghActivationCode { get; set; } = "";
        //کد فعال سازی تولید پیشرفته
        public string ProductDepot_PishraftehActivationCode { get; set; } = "";
        //کد فعال سازی شماره سریالی
        public string ProductSerialActivationCode { get; set; } = "";
        //کد فعال سازی مالیاتی 
        public string TaxActivationCode { get; set; } = ""; //امتیاز مالیاتی
        //کد فعال سازی اقساط
        public string AghsatActivationCode { get; set; } = ""; //اقساط
        //کد فعال سازی چک
        public string Cheque_KhazaneActivationCode { get; set; } = ""; //چک
        //کد فعال سازی چندنرخی
        public string MultiCurrencyActivationCode { get; set; } = ""; //چندنرخی
        //کد فعال سازی تلفن گویا
        public string VoiceCallActivationCode { get; set; } = ""; //تلفن گویا
        //کد فعال سازی سرویس
        public string ServiceActivationCode { get; set; } = ""; //سرویس
        //کد فعال سازی باشگاه مشتریان
        public string CustomerClubActivationCode { get; set; } = ""; //باشگاه مشتریان
        //کد فعال سازی آرشیو مستندات فایلی 
        public string FileInfoArchiveActivationCode { get; set; } = ""; //آرشیو
        //نوع نرم افزار
        public string SoftwareType { get; set; } = "00";
        //کد مشخص کننده شماره اسکیل
        public string ScaleNo { get; set; } = "01";
        //تعداد روزهای مجوز
        public string NumberOfdays { get; set; } = "";
        //5تعداد کاربران یک مجوز
        public string ClientNetNumber { get; set; } = "00";
        //6تاریخ رایت فایل مجوز
        public DateTime ActiveDate { get; set; } = DateTime.Now.AddYears(-10);

        //نام کامپیوتر یا دستگاه کلاینت
        public string GuidClient { get; set; }
        //لیست کلاینت های کاربر
        public List<string> ListOfClient { get; set; } = new List<string>();
    }
}
