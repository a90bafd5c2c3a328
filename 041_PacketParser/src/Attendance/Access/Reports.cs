/*
 * Two flags that start true. SetAccessLevels clears ReportsGozareshSazPoya for Level4 and every
 * level with a smaller value, while ReportsMain is not tied to the level.
 */
using PacketParser.Entities.Attendance;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Attendance.Access
{
    public class Reports
    {
        [PersianName("گزارشات")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ReportsMain { get; set; } = true;
        [PersianName("گزارش ساز پویا")]
        [AttHelpURL("New_Item66.htm")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ReportsGozareshSazPoya { get; set; } = true;

    }
}
