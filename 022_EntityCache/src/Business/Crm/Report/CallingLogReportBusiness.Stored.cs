using System;

namespace EntityCache.Business.Crm.Report
{
    /// <summary>The fields of a call report row that JallaLio's calling-log repository fills from the stored call.</summary>
    public partial class CallingLogReportBusiness
    {
        public DateTime? PickUpDateM { get; set; }
        public DateTime? HangUpDateM { get; set; }
        public int Version { get; set; }
        public short Rings { get; set; }
        public string Message { get; set; }
        public short StatusId { get; set; }
        /// <summary>The name of the caller (its account) as far as it is resolved; "unknown" until then.</summary>
        public string CallFromName { get; set; }
    }
}
