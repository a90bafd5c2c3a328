/*
 * InsuranceMain, PreparedDiskett and InsurancePrint all start true, and SetAccessLevels clears all
 * three for Level4 and every level with a smaller value.
 */
using PacketParser.Entities.Attendance;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Attendance.Access
{
    public class Insurance
    {
        [PersianName("تهیه لیست بیمه")]
        [System.ComponentModel.DefaultValue(true)]
        public bool InsuranceMain { get; set; } = true;
        [PersianName("تهیه فایل خروجی لیست بیمه")]
        [System.ComponentModel.DefaultValue(true)]
        public bool PreparedDiskett { get; set; } = true;
        [PersianName("چاپ لیست بیمه")]
        [System.ComponentModel.DefaultValue(true)]
        public bool InsurancePrint { get; set; } = true;

    }
}
