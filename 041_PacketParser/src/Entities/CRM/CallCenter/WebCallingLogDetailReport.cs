/*
 * Report row for one logged call: nullable pick-up and hang-up times with derived date and time
 * strings, the parties' numbers and names, duration, rings and status.
 */
using System;
using Serilog;

namespace PacketParser.Entities.CRM.CallCenter
{
    /// <summary>
    /// اقلام ترافیک جهت نمایش گزارش گیری مفصل تلفن خانه
    /// </summary>
    public  class WebCallingLogDetailReport
    {
        #region MyRegion
        /// <summary>
        /// کاربر که در تماس شرکت داشته
        /// </summary>
        public Guid MasterGuid { get; set; }
        public Guid? CashierGuid { get; set; }
        public DateTime? PickUpDateM { get; set; }
        /// <summary>
        /// Recomputed on each read through the MiladiToShamsi extension; nothing is stored.
        /// </summary>
        public string PickUpDateSh => PickUpDateM.MiladiToShamsi();
        /// <summary>
        /// The null-conditional makes PickUpTime null when PickUpDateM is null, otherwise the time
        /// in the current culture's long time format; HangUpDateTime works the same way.
        /// </summary>
        public string PickUpTime => PickUpDateM?.ToLongTimeString();

        public DateTime? HangUpDateM { get; set; }
        public string HangUpDateSh =>HangUpDateM.MiladiToShamsi();
        public string HangUpDateTime => HangUpDateM?.ToLongTimeString();
        public DateTime DateInsert { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Unlike the pick-up and hang-up strings, this gives only the time of day of Modified, not
        /// a date.
        /// </summary>
        public string ModifiedSh =>Modified.ToLongTimeString();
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
        public Guid? TicketGuid { get; set; }
        #endregion
    }
}
