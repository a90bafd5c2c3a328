using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Attendance;

namespace JallaLio.Entities
{
    /// <summary>
    /// A calendar day (occasion, official holiday flag) of the Global context. It keeps the table of
    /// the older Taghvim entity, Global_Taghvim, whose columns the Global migrations alter; the
    /// context keys it by Guid together with DateM.
    /// </summary>
    [Table("Global_Taghvim")]
    public class Calendar : ICalendar
    {
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public string Monasebat { get; set; }
        public string Description { get; set; }
        public bool STRasmi { get; set; }
        public DateTime Modified { get; set; }
        [DefaultValue(true)] public bool Status { get; set; } = true;
        /// <summary>JSON of the day's CalendarSmsMetaData.</summary>
        public string MetaData { get; set; }
    }
}
