/*
 * Flat receipt row for hotel reports, holding customer, presenter, headcount, totals and a
 * selection flag, with the date also offered as a Shamsi string.
 */
using System;

namespace EntityCache.Business.Accounting.Hotel.ReportsT
{
    public class ReceiptReportBusiness
    {
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Computed on each read from DateM, so it always follows the stored date.
        /// </summary>
        public string DateSh => PacketParser.Calendar.MiladiToShamsi(DateM);

        public int Number { get; set; }

        public Guid TafsilGuid { get; set; }

        public string CustomerName { get; set; }

        public string Description { get; set; }

        public string ProsenterName { get; set; }

        public int PeopleCount { get; set; }

        public decimal TotalPrice { get; set; }

        public string UserName { get; set; }

        public decimal Discount { get; set; }

        public bool IsChecked { get; set; }

        public ReceiptReportBusiness()
        {
        }
    }
}
