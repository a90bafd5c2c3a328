/*
 * Plain property bag with no behavior, carrying a customer Guid, group Guid, tafsil code, full
 * name, account and sood totals, a date text and a day count.
 */
using Entities.Interfaces;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Core;
using PacketParser.EventArgs;
using Serilog;
namespace EntityCache.Business.Customers
{
    public class RasBedahiBusiness
    {
        public Guid CustomerGuid { get; set; }
        public long TafsilCode { get; set; }
        public string Fullname { get; set; }
        public Guid GroupGuid { get; set; }
        public decimal TafsilAccount { get; set; }
        /// <summary>
        /// TotalSood is a double while TafsilAccount and RasDays are decimal, so arithmetic mixing
        /// them needs an explicit conversion.
        /// </summary>
        public double TotalSood { get; set; }
        /// <summary>
        /// Held as text; nothing here parses it or checks its format.
        /// </summary>
        public string DateRas { get; set; }
        public decimal RasDays { get; set; }
    }
}
