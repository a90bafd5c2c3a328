/*
 * A single flag that starts true; SetAccessLevels clears it for Level4 and every level with a
 * smaller value.
 */
using PacketParser.Entities.Attendance;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Attendance.Access
{
    public class BaseYearsSalary
    {
        [PersianName("پایه سنواتی ")]
        [AttHelpURL("New_Item47.htm")]
        [System.ComponentModel.DefaultValue(true)]
        public  bool BaseYearsSalaryMain { get; set; } = true;

    }
}
