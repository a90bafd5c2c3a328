using PacketParser.Entities;

namespace PacketParser.LkService
{
    /// <summary>
    /// کلاسی که کد فعالسازی نرم افزار حضوری را در بر میگیرد
    /// </summary>
    public class AttendanceActivationCode
    {
        /// <summary>
        /// کد فعالسازی
        /// </summary>
        public string ActivationCode { get; set; }
        /// <summary>
        /// پیام اعتبارسنجی 
        /// نوع آخرین پیام اعتبار سنجی تولید شده در سرور بازار
        /// </summary>
        public string ValidationMessage { get; set; }
        /// <summary>
        /// Level of the attendance software that the code activates.
        /// </summary>
        public LevelHozor Level { get; set; }
    }
}
