using System;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    /// <summary>
    /// Search criteria for cheques that have been paid out.
    /// </summary>
    public class PardakhtChequeFilter
    {
        public System.Guid? ChequeGuid { get; set; }
        /// <summary>
        /// وضعیت نهایی چک موثر در این قسمت است و عملیات چک نادیده گرفته می شوند
        /// </summary>
        public ENCheckSHStatus? Status { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public string Number { get; set; } = "";
        /// <summary>
        /// The Master dates form a second date range, separate from DateFrom and DateTo.
        /// </summary>
        public DateTime? MasterDateFrom { get; set; }
        public DateTime? MasterDateTo { get; set; }
        public bool? IsSayadiRegistered { get; set; }
    }
}
