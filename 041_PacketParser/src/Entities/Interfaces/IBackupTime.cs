using System;

namespace PacketParser.Entities.Interfaces
{
    /// <summary>
    /// One run time of a backup schedule (ParentId): the weekday and the time of day.
    /// </summary>
    public interface IBackupTime : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid ParentId { get; set; }
        DayOfWeek DayOfWeek { get; set; }
        DateTime DateTime { get; set; }
        TimeSpan Time { get; }
    }
}
