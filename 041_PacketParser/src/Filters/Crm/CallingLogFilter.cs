using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters.Crm
{
    /// <summary>
    /// Call log search; a null field adds no condition.
    /// </summary>
    public class CallingLogFilter
    {
        public EnumNotification? Status { get; set; }

        public bool? IsIncoming { get; set; }

        public bool? IsCompleteCall { get; set; }

        /// <summary>
        /// Null unless a list is assigned.
        /// </summary>
        public List<Guid> CashierList { get; set; }

        public Guid? TicketGuid { get; set; }

        public TimeSpan? WaitingTime { get; set; }

        public TimeSpan? Duration { get; set; }

        /// <summary>
        /// Duration converted to seconds, for example 1 min 30 s gives 90; null when Duration is
        /// null.
        /// </summary>
        public double? DurationTime => Duration?.TotalSeconds;

        public TimeSpan? PickUpTime { get; set; }

        public TimeSpan? HangUpTime { get; set; }

        public DateTime? DateFrom { get; set; }

        public DateTime? DateTo { get; set; }

        /// <summary>
        /// Calls whose caller or dialed number, as a number, is one of these; null adds no
        /// condition.
        /// </summary>
        public List<long> Numbers { get; set; }

        public List<long> ExtentionNumberList { get; set; }

        public List<string> NumberString { get; set; }

        /// <summary>
        /// True keeps the calls whose StatusId is StatusId, false the others.
        /// </summary>
        public bool? HasTicket { get; set; }

        public short StatusId { get; set; }

        public bool? IsNullMessage { get; set; }

        public string Message { get; set; }

        public TimeSpan? DurationFrom { get; set; }

        public TimeSpan? DurationTo { get; set; }

        public int? TakeCount { get; set; }
    }
}
