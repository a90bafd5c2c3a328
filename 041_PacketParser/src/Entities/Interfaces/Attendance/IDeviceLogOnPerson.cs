using System;
using PacketParser.Entities.Attendance;

namespace PacketParser.Entities.Interfaces.Attendance
{
    /// <summary>
    /// واسط رکورد های ورود و خروج در ماشین های حضور و غیاب
    /// </summary>
    public interface IDeviceLogOnPerson
    {
        /// <summary>
        /// شماره رکورد
        /// </summary>
        Guid Guid { get; set; }
        /// <summary>
        /// آی پی دستگاه
        /// </summary>
        string DeviceIp { get; set; }
        /// <summary>
        /// سریال دستگاه
        /// </summary>
        string DeviceSerial { get; set; }
        /// <summary>
        /// نام دستگاه
        /// </summary>
        string DeviceModel { get; set; }
        /// <summary>
        /// پسورد دستگاه
        /// </summary>
        string DevicePassword { get; set; }
        /// <summary>
        /// ورود یا خروج
        /// </summary>
        string InOut { get; set; }
        /// <summary>
        /// مود احراز هویت دستگاه
        /// </summary>
        string VerifyMode { get; set; }
        /// <summary>
        /// مسیر ذخیره عکس
        /// </summary>
        string LogPhoto { get; set; }
        /// <summary>
        /// شماره دستگاه
        /// </summary>
        int DeviceNo { get; set; }
        /// <summary>
        /// پورت دستگاه
        /// </summary>
        int DevicePort { get; set; }
        /// <summary>
        /// مود ورود یا خروج دستگاه
        /// </summary>
        int IoMode { get; set; }
        /// <summary>
        /// نوع دستگاه
        /// </summary>
        DeviceModelEnumType TerminalType { get; set; }
        /// <summary>
        /// تاریخ و زمان رکورد
        /// </summary>
        DateTime DateTimeLogM { get; set; }
        /// <summary>
        /// ترافیک رکورد در دستگاه
        /// </summary>
        long IdTraffic { get; set; }
        /// <summary>
        /// شماره کارمندی
        /// </summary>
        int PersonNo { get; set; }
        /// <summary>
        /// تاریخ ثبت رکورد
        /// </summary>
        DateTime FixedDateM { get; }
    }
}
