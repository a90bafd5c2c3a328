/*
 * Holds product-serial criteria: serial text, product and detail ids that start as Guid.Empty, an
 * optional depot, group, date and guarantee bounds, and a list of current serials.
 */
using System;
using System.Collections.Generic;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;

namespace PacketParser.Filters
{
    public class ProductSerialFilter
    {
        public string Serial { get; set; } = "";
        public bool AddNewSerialOnSell { get; set; }
        public Guid ProductGuid { get; set; } = Guid.Empty;
        public Guid DetailGuid { get; set; } = Guid.Empty;
        public Guid? DepotGuid { get; set; }
        /// <summary>
        /// CurrentSerial starts null, and Count and AsType start at their type defaults.
        /// </summary>
        public List<IPrdSerial> CurrentSerial { get; set; }
        public int Count { get; set; }
        public bool? Status { get; set; }
        public Document AsType { get; set; }
        public bool? IsMojod { get; set; }
        public DateTime? DateM { get; set; }
        public Guid? ProductGroupGuid { get; set; }
        public DateTime? GarrantyStartDate { get; set; }
        public DateTime? GarrantyEndDate { get; set; }
    }
}
