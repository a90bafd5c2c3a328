using System;
using System.Collections.Generic;

namespace PacketParser.Filters
{
    /// <summary>
    /// Conditions of the journal (روزنامه) report, filled by its filter form and read by the
    /// voucher repository. A null date, a zero number, amount or code and an empty text leave
    /// that condition off; the number list, when given, picks those voucher numbers.
    /// </summary>
    public class RoznameFilter
    {
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public int NumberFrom { get; set; }
        public int NumberTo { get; set; }
        public List<int> NumberList { get; set; }
        public decimal DebitFrom { get; set; }
        public decimal DebitTo { get; set; }
        public decimal CreditFrom { get; set; }
        public decimal CreditTo { get; set; }
        public string RowDescription { get; set; }
        public long KolCodeFrom { get; set; }
        public long KolCodeTo { get; set; }
        public long MoeinCodeFrom { get; set; }
        public long MoeinCodeTo { get; set; }
        public long TafsilCodeFrom { get; set; }
        public long TafsilCodeTo { get; set; }
        // The ledger (gardesh) form of the report: one moein or one tafsil, at most MaxCount rows, the tafsil range read on MaxParalellThreads threads.
        public long? MoeinCode { get; set; }
        public long? TafsilCode { get; set; }
        public int? MaxCount { get; set; }
        public short MaxParalellThreads { get; set; } = 1;
    }
}
