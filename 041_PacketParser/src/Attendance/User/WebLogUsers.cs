/*
 * Carries one audit entry as plain settable properties with no logic of its own. LogData,
 * LogDataOld and LogDataNew are separate strings.
 */
using System;
using PacketParser.Attendance.InterFaces;

namespace PacketParser.Attendance.User
{
    /// <summary>
    /// A time-attendance user's audit entry as it is sent to the server (TimeAttendanceDAL's
    /// LogUsers.ToWebLogUsers).
    /// </summary>
    public class WebLogUsers : IWebLogUsers
    {
        public long Id { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// A new entry starts with Status true unless a caller sets it false.
        /// </summary>
        public bool Status { get; set; } = true;
        public int UserId { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh { get; set; }
        public string Description { get; set; }
        public string ActionTypeName { get; set; }
        public string LogData { get; set; }
        public string LogDataOld { get; set; }
        public string LogDataNew { get; set; }
        public string Refrence { get; set; }
        public string UserName { get; set; }
    }
}
