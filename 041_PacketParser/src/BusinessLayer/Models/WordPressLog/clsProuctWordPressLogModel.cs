/*
 * Log row for one product sent to WordPress: product identity, kind, group and modification time,
 * the optional send time and result, a description, log count and delay. The date properties are
 * converted through Calendar.MiladiToCalture on each read. SendToWordPressTimeSh passes the
 * nullable time straight to that method.
 */
using System;
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.WordPressLog
{
    public class clsProuctWordPressLogModel
    {
        public Guid ProductGuid { get; set; }
        public string ProductName { get; set; }
        public long ProductCode { get; set; }
        public DateTime ProductModified { get; set; }
        public string ProductModifiedSh { get { return Calendar.MiladiToCalture(ProductModified); } }
        public EnProductKind ProductKind { get; set; }
        public string ProductKindForDisplay { get { return Utilities.GetTranslate(Utilities.GetDisplay(ProductKind)); } }
        public Guid ProductGroupGuid { get; set; }
        public DateTime? SendToWordPressTime { get; set; }
        public string SendToWordPressTimeSh { get { return Calendar.MiladiToCalture(SendToWordPressTime); } }
        public ReturnedState? SentResult { get; set; }
        /// <summary>
        /// Returns an empty string when no result is recorded, so a null SentResult never reaches
        /// GetDisplay.
        /// </summary>
        public string SentResultForDisplay => SentResult.HasValue ? Utilities.GetTranslate(Utilities.GetDisplay(
            SentResult.Value)) : "";
        public string SentDescription { get; set; }
        public int? LogCount { get; set; }
        public int DelayMinutes { get; set; }
        public string Delay { get; set; }
    }
}
