/*
 * A SQLite row pairing DateM with Monasebat and Description text and an STRasmi flag.
 */
using System;
using System.ComponentModel;
using PacketParser.Entities.Interfaces.Attendance;
using SQLite;

namespace EntityCache.Entities
{
    public class Taghvim : ITaghvim
    {
        public DateTime DateM { get; set; }
        public string Monasebat { get; set; }
        public string Description { get; set; }
        public bool STRasmi { get; set; }
        public DateTime Modified { get; set; }
        public Guid Guid { get; set; }

        /// <summary>
        /// DefaultValue only describes the default to tooling. The initializer is what actually
        /// sets new instances to true.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
    }
}
