/*
 * Mutable record pairing a leave status and count with a 16-bit DepId and optional department and
 * admin GUIDs.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.Records.Attendance
{
    public record AttPersonLeaveRemindingSmsRecord
    {
        public Int16 DepId { get; set; }
        public EnPersonLeaveStatus Status { get; set; }
        public int Count { get; set; }
        public Guid? DepartmentGuid { get; set; }
        public Guid? AdminGuid { get; set; }
    }
}
