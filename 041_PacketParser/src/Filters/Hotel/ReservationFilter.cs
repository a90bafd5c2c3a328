using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters.Hotel
{
    /// <summary>
    /// Reservations; a null member or a number of 0 leaves its criterion unset.
    /// </summary>
    public class ReservationFilter
    {
        public Guid? CashierGuid { get; set; }
        public Guid? TafsilGuid { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public int NumberFrom { get; set; }
        public int NumberTo { get; set; }
        public bool? Status { get; set; }
    }
}
