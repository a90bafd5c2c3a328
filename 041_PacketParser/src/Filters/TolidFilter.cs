using System;
using System.Collections.Generic;

namespace PacketParser.Filters
{
    /// <summary>
    /// Conditions of the production-sheet (تولید) list, read by the production repository. A null
    /// date, flag or cashier, a zero number and an empty description leave that condition off; the
    /// number list, when given, picks those sheet numbers.
    /// </summary>
    public class TolidFilter
    {
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public int NumberFrom { get; set; }
        public int NumberTo { get; set; }
        public List<int> NumberList { get; set; }
        public bool? SanadAffective { get; set; }
        public bool? KardexAffective { get; set; }
        public Guid? CashierGuid { get; set; }
        public string Description { get; set; } = "";
    }
}
