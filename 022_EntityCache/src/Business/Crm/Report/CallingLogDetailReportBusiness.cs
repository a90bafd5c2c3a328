/*
 * Carries one call log detail row for reports, with formatted text for the pick-up, hang-up and
 * modified times.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Crm;
using System;

namespace EntityCache.Business.Crm.Report
{

    public class CallingLogDetailReportBusiness
    {
        public Guid MasterGuid { get; set; }
        public Guid? CashierGuid { get; set; }
        public Guid? TicketGuid { get; set; }
        public DateTime? PickUpDateM { get; set; }
        /// <summary>
        /// Formatted through Calendar.MiladiToShamsi from the nullable pick-up date.
        /// </summary>
        public string PickUpDateSh => Calendar.MiladiToShamsi(PickUpDateM);
        /// <summary>
        /// Null when PickUpDateM is null; otherwise the time in the current culture's long time
        /// format.
        /// </summary>
        public string PickUpTime => PickUpDateM?.ToLongTimeString();
        public DateTime? HangUpDateM { get; set; }
        public string HangUpDateSh => Calendar.MiladiToShamsi(HangUpDateM);
        public string HangUpDateTime => HangUpDateM?.ToLongTimeString();
        public DateTime DateInsert { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Holds only the long time text of Modified, with no date part.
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
