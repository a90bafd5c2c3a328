/*
 * Filter values for AghsatSh records: optional tafsil, group and pardakht guids, a search string
 * defaulting to empty, an optional status and a date range.
 */
using System;
using PacketParser.Entities;

namespace PacketParser.Filters.Khazane
{
    public class AghsatShFilter
    {
        public Guid? TafsilGuid { get; set; }

        public Guid? GroupGuid { get; set; }

        public string SearchString { get; set; } = "";

        public EnAghsatShStatus? Status { get; set; }

        public DateTime? DateFrom { get; set; }

        public DateTime? DateTo { get; set; }

        public Guid? PardakhtGuid { get; set; }
    }
}
