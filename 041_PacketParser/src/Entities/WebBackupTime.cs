/*
 * One weekday and time entry that belongs to a backup schedule through ParentId.
 */
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel;

namespace PacketParser.Entities
{
    public class WebBackupTime : IBackupTime
    {
        public Guid Guid { get; set; }

        public DateTime Modified { get; set; }

        /// <summary>
        /// The attribute does not set a default, so Status starts as false.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; }
        public Guid ParentId { get; set; }

        public DayOfWeek DayOfWeek { get; set; }

        public DateTime DateTime { get; set; }
        /// <summary>
        /// Keeps only the time of day from DateTime, so the date part has no effect here.
        /// </summary>
        public TimeSpan Time => DateTime.TimeOfDay;
    }
}
