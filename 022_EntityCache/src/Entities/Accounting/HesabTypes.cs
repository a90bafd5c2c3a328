/*
 * Keeps a Guid-keyed Name with an on/off flag.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.ComponentModel;

namespace EntityCache.Entities.Accounting
{
    public class HesabTypes : IHesabType
    {
        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// DefaultValue is metadata only and sets nothing. The initializer is what makes new
        /// instances start with Status true.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
    }
}
