/*
 * Gathers the criteria for a khazane search: text, id and amount ranges, dates, linked ids, status
 * flags, source and server-status lists, and search-form check boxes. Description and
 * HostRefrences start empty, while CustomerFullName, AmniatDocInfo and the lists start null.
 */
using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    public class KhazaneFilter
    {
        public string Description { get; set; } = "";
        public DependencyType? Type { get; set; }
        /// <summary>
        /// SumFrom and SumTo are plain decimals, so an untouched range reads 0 to 0, unlike the
        /// nullable per-kind ranges further down.
        /// </summary>
        public decimal SumFrom { get; set; }
        public decimal SumTo { get; set; }
        public int Id2From { get; set; }
        public int Id2To { get; set; }
        public List<int> Id2 { get; set; }

        public string HostRefrences { get; set; } = "";

        public DateTime? DateFrom { get; set; }

        public DateTime? DateTo { get; set; }
        public Guid? CashierGuid { get; set; }
        public Guid? TafsilGuid { get; set; }
        public Guid? CustomerGroupGuid { get; set; }
        /// <summary>
        /// Isdelivered and IsDelivered differ only in letter case and are two independent
        /// properties, so setting one leaves the other unchanged.
        /// </summary>
        public bool? Isdelivered { get; set; }

        public bool? IsSent { get; set; }
        public bool? IsTemp { get; set; }
        public string CustomerFullName { get; set; }
        public List<ENSource> Sources { get; set; }

        public bool? IsDelivered { get; set; }
        public bool? Status { get; set; }
        public HesabType? HesabType { get; set; }

        public Guid? ChequeMGuid { get; set; }
        public bool? HasSumNaghd { get; set; }
        // Fields JallaLio's receipt and payment searches read: the state, the kinds of payment by amount, and the checks of the search form.
        public int? StatusId { get; set; }
        public List<ServerStatusForClient> ServerStatuses { get; set; }
        public decimal? NaghdFrom { get; set; }
        public decimal? NaghdTo { get; set; }
        public decimal? HavaleFrom { get; set; }
        public decimal? HavaleTo { get; set; }
        public decimal? ChequeFrom { get; set; }
        public decimal? ChequeTo { get; set; }
        public decimal? ChequeMFrom { get; set; }
        public decimal? ChequeMTo { get; set; }
        public Guid? MoeinGuid { get; set; }
        public string AmniatDocInfo { get; set; }
        /// <summary>
        /// Each check box is a plain bool that starts false, so no box is checked on a new filter.
        /// </summary>
        public bool ChkIsAccepted { get; set; }
        public bool ChkIsNotAccepted { get; set; }
        public bool ChkIsAmani { get; set; }
        public bool ChkIsNotAmani { get; set; }
        public bool ChkNoEmpty { get; set; }
        public bool ChkNoMoein { get; set; }
    }
}
