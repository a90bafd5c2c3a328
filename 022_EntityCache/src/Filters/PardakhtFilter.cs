/*
 * Criteria made of optional dates, amount and Id2 ranges, tri-state flags, an explicit Id2 list,
 * Tafsil and cashier Guids, description text and an optional HesabType.
 */
using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace EntityCache.Filters
{
    public class PardakhtFilter
    {
        public DateTime? DateFrom { get; set; }

        public DateTime? DateTo { get; set; }

        /// <summary>
        /// SumFrom, SumTo, Id2From and Id2To are non-nullable, so an unset range reads as 0 to 0
        /// rather than as absent.
        /// </summary>
        public decimal SumFrom { get; set; }

        public decimal SumTo { get; set; }

        public int Id2From { get; set; }

        public int Id2To { get; set; }

        public bool? IsSent { get; set; }

        public bool? IsDelivered { get; set; }

        public bool? IsTemp { get; set; }

        public bool? Status { get; set; }

        public List<int> Id2 { get; set; }

        public Guid? TafsilGuid { get; set; }
        public Guid? CashierGuid { get; set; } = null;

        public string Description { get; set; } = "";
        public HesabType? HesabType { get; set; }

    }
}
