using System;

namespace PacketParser.Filters.Crm
{
    public class CallingLogDetailFilter
    {
        public DateTime? DateFrom { get; set; }

        public DateTime? DateTo { get; set; }

        /// <summary>
        /// Property names stay lowercase as they stand; they may need to match external field
        /// names.
        /// </summary>
        public string linkedId { get; set; }
        public string callfrom { get; set; }

        public Guid? TicketGuid { get; set; }

        public Guid? CashierGuid { get; set; }

        /// <summary>Calls from or to any of these numbers; null or empty: every number.</summary>
        public System.Collections.Generic.List<string> NumberList { get; set; }
    }
}
