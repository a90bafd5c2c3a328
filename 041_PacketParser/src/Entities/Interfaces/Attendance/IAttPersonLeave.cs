/*
 * Declares a person's leave request: request date, reason, a DateFrom to DateTo range, type,
 * status and kind enums, and a manager message with a ManagerDate that can be null.
 */
using System;

namespace PacketParser.Entities.Interfaces.Attendance
{
    public interface IAttPersonLeave:IHasGuid,IHasModified,IHasStatus,IHasJustGuid
    {
        Guid PersonGuid { get; set; }
        DateTime RequestDate { get; set; }
        string Reason { get; set; }
        DateTime DateFrom { get; set; }
        DateTime DateTo { get; set; }
        EnPersonLeaveType Type { get; set; }
        EnPersonLeaveStatus LeaveStatus { get; set; }
        EnPersonLeaveKind Kind { get; set; }
        string ManagerMessage { get; set; }
        DateTime? ManagerDate { get; set; }
    }
}
