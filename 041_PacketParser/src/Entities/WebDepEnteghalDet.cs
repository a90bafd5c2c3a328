/*
 * Plain data row with no behaviour, held in WebDepEnteghal.Items. It carries identifiers, an
 * ordinal, quantities, prices and a status flag, all as settable properties read and written by
 * whatever serializes its parent.
 */
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace PacketParser.Entities
{
    public class WebDepEnteghalDet : IDepEnteghalDet
    {
        public Guid Guid { get; set; }
        public Guid MasterGuid { get; set; }
        public Guid DptGuidSrc { get; set; }
        public Guid DptGuidDst { get; set; }
        public short Ordinal { get; set; }
        public Guid PrdGuid { get; set; }
        public decimal Quantity { get; set; }
        public Guid? VahedGuid { get; set; }
        public string Description { get; set; }
        public string Serial { get; set; }
        public decimal Price { get; set; }
        public decimal V2Qt { get; set; }
        public decimal V2Price { get; set; }
        /// <summary>
        /// DefaultValue(true) states the same default as the initializer, so a new row reads true
        /// before any data is loaded.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool Status { get; set; } = true;
        public DateTime Modified { get; set; }
    }
}
