using System;

namespace PacketParser.Filters.Hotel
{
    /// <summary>
    /// Halls under one master hall; IsLoadGuidEmpty loads the top-level halls (no master), a null
    /// member leaves its criterion unset.
    /// </summary>
    public class HallFilter
    {
        public Guid? MasterGuid { get; set; }
        public bool? IsLoadGuidEmpty { get; set; }
        public bool? Status { get; set; }
    }
}
