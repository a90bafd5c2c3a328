using System;

namespace PacketParser.Filters.Hotel
{
    /// <summary>
    /// Filter of the placement ledger report; an unset (null or zero) bound leaves that side open.
    /// </summary>
    public class PlacementKardexFilter
    {
        public Guid? PlacementGuid { get; set; }
        public Guid? TafsilGuid { get; set; }
        public Guid? CashierGuid { get; set; }
        public long NumberFrom { get; set; }
        public long NumberTo { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public int PeopleCountFrom { get; set; }
        public int PeopleCountTo { get; set; }
        public decimal SumFrom { get; set; }
        public decimal SumTo { get; set; }
    }
}
