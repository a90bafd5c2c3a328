using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    /// <summary>
    /// Stock-taking documents; a null or empty member leaves its criterion unset.
    /// </summary>
    public class AnbarGardaniFilter
    {
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public Guid? DepotGuid { get; set; }
        public SanadType? Type { get; set; }
        public bool? Status { get; set; }
        public string Description { get; set; } = "";
        public short? StatusId { get; set; }
    }
}
