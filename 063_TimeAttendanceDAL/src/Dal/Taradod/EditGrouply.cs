/*
 * Serializable row for a grouped edit: a person code, a calendar date string that defaults to
 * today, a time that starts at "00:00", a name, and a Checked flag that starts true.
 */
using PacketParser.Entities.Attendance;
using System;
using System.Data.SqlClient;
using PacketParser;
using Serilog;
using SmartAssembly.Attributes;

namespace TimeAttendanceDAL.Dal.Taradod
{
    [Serializable]
    [DoNotPruneType]
    public class EditGrouply
    {
        public long CodeTafsil { get; set; } = 0;
        public string DateSh { get; set; } = PacketParser.LanguageAndCalendar.Instance.CaltureCalender.MiladiToCalendar(DateTime.Now);
        public string Time { get; set; } = "00:00";
        public string FullName { get; set; } = "";
        public bool Checked { get; set; } = true;
    }
}
