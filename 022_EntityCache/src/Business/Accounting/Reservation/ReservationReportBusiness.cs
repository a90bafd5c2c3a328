/*
 * A flat report row for one reservation, holding Tafsil, order and reception guids with their
 * sums, a cashier, a description and a number. Its only logic is DateSh, which recomputes DateM's
 * text through Calendar.MiladiToCalture on each read.
 */
using PacketParser;
using System;

namespace EntityCache.Business.Accounting.Reservation
{
    public class ReservationReportBusiness
    {
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh
        {
            get { return Calendar.MiladiToCalture(DateM); }
        }
        public Guid TafsilGuid { get; set; }
        public string TafsilName { get; set; }
        public Guid? OrderGuid { get; set; }
        public decimal OrderSum { get; set; }
        public Guid CashierGuid { get; set; }
        public string CashierName { get; set; }
        public Guid? ReceptionGuid { get; set; }
        public decimal ReceptionSum { get; set; }

        public string Description { get; set; }
        public int Number { get; set; }

    }
}
