/*
 * View row of a placement kardex entry: start and optional end time, tafsil, cashier, sums, people
 * count, reception link and EnPlacementStatus. It adds two derived date strings.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.BusinessLayer.Models.Placement
{
    public class PlacementKardexViewModel
    {
        public Guid MasterGuid { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Hour and minute are unpadded, then come a star and the date text, so 14:05 shows as 14:5
        /// * followed by the date.
        /// </summary>
        public string StartDateSh => $"{StartDate.Hour}:{StartDate.Minute} * {Calendar.MiladiToCalture(StartDate)}";
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// Empty when EndDate has no value; otherwise the same format as StartDateSh.
        /// </summary>
        public string EndDateSh => EndDate.HasValue ? $"{EndDate.Value.Hour}:{EndDate.Value.Minute} * {Calendar.MiladiToCalture(EndDate)}" : "";
        public Guid TafsilGuid { get; set; }
        public string TafsilName { get; set; }
        public Guid CashierGuid { get; set; }
        public string CashierName { get; set; }
        public string Description { get; set; }
        public decimal Sum { get; set; }
        public int PeopleCount { get; set; }
        public int Number { get; set; }
        public Guid? ReceptionGuid { get; set; }
        public decimal ReceptionSum { get; set; }
        public EnPlacementStatus State { get; set; }
    }
}
