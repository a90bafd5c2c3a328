using PacketParser.Entities.Interfaces.Attendance;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// One calendar day with its occasion and whether it is an official holiday, as it travels between client and server.
    /// </summary>
    public class WebCalendar : Serializable<WebCalendar>, ICalendar
    {
        public DateTime DateM { get; set; }
        public string Monasebat { get; set; }
        public string Description { get; set; }
        public bool STRasmi { get; set; }
        public DateTime Modified { get; set; }
        public Guid Guid { get; set; }
        public bool Status { get; set; } = true;
    }
}
