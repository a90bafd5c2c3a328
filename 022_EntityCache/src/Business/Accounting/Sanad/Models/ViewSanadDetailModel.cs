/*
 * Holds one row of a sanad detail view for display. It carries identifiers, a description, an
 * owner reference, an amount, a number and a status, plus a formatted date text and a delete icon
 * for the row.
 */
using System;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities;
using PacketParser;
using Newtonsoft.Json;

namespace EntityCache.Business.Accounting.Sanad.Models
{
    public class ViewSanadDetailModel
    {
        public Guid Guid { get; set; }
        public Guid? TafsilGuid { get; set; }
        public string Description { get; set; }
        public Guid? AsGuid { get; set; }
        public Document AsType { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Hour and minute are not zero-padded, so 9:05 shows as "9:5". They are followed by two
        /// spaces and the value Calendar.MiladiToCalture returns for DateM. JsonIgnore keeps this
        /// text out of serialized output.
        /// </summary>
        [JsonIgnore] public string DateSh => string.Format("{0}:{1}  {2}", DateM.Hour, DateM.Minute, Calendar.MiladiToCalture(DateM));

        public decimal Debit { set; get; }
        public int SanadNo { get; set; }
        public SanadSt SanadSt { get; set; }

        public byte[] DeleteImage => EntityCache.Utilities.ImageResourceManager.OpenInvoiceDelete;
    }
}
