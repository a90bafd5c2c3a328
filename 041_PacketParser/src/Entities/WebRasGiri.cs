/*
 * Holds one due-date averaging of a detail account, with its dated rows in Items and the totals
 * that come out of it. The class only stores these values and computes none of them.
 */
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// A due-date averaging (ras giri) of a detail account with its rows and the profit it gives.
    /// </summary>
    public class WebRasGiri : Serializable<WebRasGiri>, IRasGiri
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime DateM { get; set; }
        public DateTime BaseDateM { get; set; }
        public string BaseDateSh { get; set; }
        public int DayCount { get; set; }
        public int RecordCount { get; set; }
        public decimal Sood_Mounthly { get; set; }
        public decimal Sood_Total { get; set; }
        public decimal Sood_Percent { get; set; }
        public decimal Total_Sum { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid SanadGuid { get; set; }
        public SanadSt SanadType { get; set; }
        /// <summary>
        /// Guid has no default here, so it stays Guid.Empty until it is set.
        /// </summary>
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        /// <summary>
        /// Items is not created, so it is null until someone fills it.
        /// </summary>
        public List<WebRasGiriDet> Items { get; set; }
    }
}
