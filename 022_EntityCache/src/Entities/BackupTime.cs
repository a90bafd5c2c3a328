/*
 * Stores one weekday-and-time entry as a SQLite-net row linked through ParentId; Status starts
 * true.
 */
using PacketParser.Entities.Interfaces;

using SQLite;
using System;

namespace EntityCache.Entities
{
    public class BackupTime:IBackupTime
    {
        [PrimaryKey]
        public Guid Guid { set; get; }
        public DateTime Modified { set; get; }
        public Guid ParentId { get; set; }
        public DayOfWeek DayOfWeek { get; set; }
        public DateTime DateTime { get; set; }
        public bool Status { get; set; } = true;
        /// <summary>
        /// Keeps only the clock part and is not stored, e.g. a DateTime at 14:30 gives 14:30:00.
        /// </summary>
        [Ignore]
        public TimeSpan Time => this.DateTime.TimeOfDay;
    }
}
