/*
 * Plain data holder for one report row: identity, date, number, text fields and summed quantity
 * and price.
 */
using System;

namespace EntityCache.Business.Accounting
{
    public class DepEnteghalReportBusiness
    {
        public Guid Guid { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Computed from Date on every read, so it never goes stale.
        /// </summary>
        public string DateSh { get { return PacketParser.Calendar.MiladiToShamsi(this.Date); } }
        public int Number { get; set; }
        public string Description { get; set; }
        public string ReceiverName { get; set; }
        public string DriverName { get; set; }
        public double SumQuantity { get; set; }
        public decimal SumPrice { get; set; }
    }
}
