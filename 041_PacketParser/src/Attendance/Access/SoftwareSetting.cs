using static PacketParser.PersianNameAttribute;

namespace PacketParser.Attendance.Access
{
    /// <summary>
    /// Program-settings permissions; the SMS settings are cleared for tiers up to Level2.
    /// </summary>
    public class SoftwareSetting
    {
        [PersianName("تنظیمات نرم افزار")]
        [System.ComponentModel.DefaultValue(true)]
        public bool SoftwareSettingMain { get; set; } = true;
        [PersianName("تنظیمات پیامک")]
        [System.ComponentModel.DefaultValue(true)]
        public bool SoftwareSettingPayamak { get; set; } = true;
        [PersianName("تغییر کلمه عبور")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ChangePassword { get; set; } = true;
    }
}
