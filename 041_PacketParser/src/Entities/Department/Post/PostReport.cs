/*
 * Report row for a department post that pairs stored fields with computed display strings. The Sh
 * properties convert dates through Calendar.MiladiToCalture, and the Display properties read enum
 * display text; both are recomputed on every read.
 */
using System;
using System.Collections.Generic;

namespace PacketParser.Entities.Department.Post
{
    /// <summary>
    /// گزارش پست های دپارتمان 
    /// </summary>
    public class PostReport
    {
        public string Link { get; set; }
        /// <summary>
        /// Startdate and EndDate both default to the moment the object is created, so a report
        /// built without dates shows a zero-length span.
        /// </summary>
        public DateTime Startdate { get; set; } = DateTime.Now;
        public string StartDateSh => Calendar.MiladiToCalture(Startdate);
        public EnPostKind Kind { get; set; }
        public string KindDisplay => Utilities.GetDisplay(Kind);
        public DateTime EndDate { get; set; } = DateTime.Now;
        public string EndDateSh => Calendar.MiladiToCalture(EndDate);
        public string Title { get; set; }
        public EnTypePost Type { get; set; }
        public string TypeDisplay => Utilities.GetDisplay(Type);
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public Guid Guid { get; set; }
        public Guid? VisitorGuid { get; set; } = null;
        public string VisitorFullName { get; set; }
        public Dictionary<string, string> MetaData { get; set; }
        public ENSource Source { get; set; }
        public short Ordinal { get; set; }
        public string SourceDisplay => Utilities.GetDisplay(Source);
        public bool IsSelectedForDisplay { get; set; }
        public short SlideDisplayDurationSeconds { get; set; }
    }
}
