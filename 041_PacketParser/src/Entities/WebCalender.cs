using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// One calendar day of the attendance calendar with its occasion and whether it is an official holiday.
    /// </summary>
    public class WebCalender : Serializable<WebCalender>
    {
        public DateTime Modified { get; set; }
        public DateTime DateM { get; set; }
        public string Monasebat { get; set; }
        public bool STRasmi { get; set; }
        public string Description { get; set; }
    }
}
