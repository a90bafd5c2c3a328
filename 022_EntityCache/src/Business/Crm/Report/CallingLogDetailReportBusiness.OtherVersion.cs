/*
 * Carries one call-log detail row for a report, with raw Miladi date-times and read-only strings
 * that are derived from them on every read.
 */
using System;
using PacketParser.Entities;
using PacketParser;

namespace EntityCache.Business.Crm.Report
{
    public class CallingLogDetailReportBusiness
    {
   
        public Guid MasterGuid { get; set; }
        public Guid? CashierGuid { get; set; }
     
        public Guid? TicketGuid { get; set; }
        public DateTime? PickUpDateM { get; set; }
        /// <summary>
        /// Converted through Calendar.MiladiToShamsi. The matching time string is null whenever its
        /// date is null.
        /// </summary>
        public string PickUpDateSh => Calendar.MiladiToShamsi(PickUpDateM);
        public string PickUpTime => PickUpDateM?.ToLongTimeString();

        public DateTime? HangUpDateM { get; set; }
        public string HangUpDateSh => Calendar.MiladiToShamsi(HangUpDateM);
        public string HangUpDateTime => HangUpDateM?.ToLongTimeString();
        public DateTime DateInsert { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Only the time of day of Modified is shown, formatted with ToLongTimeString.
        /// </summary>
        public string ModifiedSh => Modified.ToLongTimeString();
        public EnumNotification Status { get; set; }
        public string Uuid { get; set; }
        public string LinkedId { get; set; }
        public string CallFrom_Number { get; set; }
        public string CallFrom_Name { get; set; }
        public string CallTo_Number { get; set; }
        public string CallTo_Name { get; set; }
        public double? Duration { get; set; }
        public string Description { get; set; }
        public short Rings { get; set; }
    }
}
