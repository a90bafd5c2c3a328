/*
 * Flat read model for placement reports. It carries the stored placement fields, the hall name and
 * the latest reservation's details. TitleForDisplay folds those details into one label after the
 * title, and StateForDisplay turns the state enum into display text.
 */
using PacketParser;
using PacketParser.Entities;
using System;

namespace EntityCache.Business.Accounting.Bill.Reports
{
    public class PlacementReportsBusiness
    {
        public Guid Guid { get; set; }
        public string PlacementGroupName { get; set; }
        public int Number { get; set; }
        public int ItemCount { get; set; }
        public bool IsChecked { get; set; }
        public bool Status { get; set; }
        public Guid? MasterGuid { get; set; }
        public decimal SumPrice { get; set; }
        public decimal ExtraPrice { get; set; }
        public string Title { get; set; }
        public string TitleForDisplay
        {
            get
            {
                var title = Title;
                // The reservation text is added only when both start and end are set. Otherwise
                // the plain Title is returned.
                if (LastReserveStartDate.HasValue && LastReserveEndDate.HasValue)
                {
                    var starDate = PacketParser.Calendar.MiladiToShamsi(LastReserveStartDate.Value);
                    var des = "";
                    var peopleCount = "";
                    if (!string.IsNullOrEmpty(LastReserveDescription))
                    {
                        des = "** " + LastReserveDescription;
                    }
                    // A people count of zero or an empty description drops that part, leaving only
                    // spaces in its place.
                    if (LastReservePeopleCount != 0)
                    {
                        peopleCount = $"* تعداد: {LastReservePeopleCount} نفر";
                    }
                    // Hours and minutes are not zero-padded: a reservation from 9:05 to 14:30
                    // shows as 9:5 to 14:30.
                    title = $"{Title} (رزرو شماره {LastReserveNumber} توسط {LastReserveTafsilName} در تاریخ {starDate} از ساعت {LastReserveStartDate.Value.Hour}:{LastReserveStartDate.Value.Minute} الی {LastReserveEndDate.Value.Hour}:{LastReserveEndDate.Value.Minute} {peopleCount} {des})";
                }
                return title;
            }
        }
        public string Description { get; set; }
        public EnPlacementStatus State { get; set; }
        public PacketParser.Entities.ServerStatusForClient ServerStatus { get; set; }
        /// <summary>
        /// The text comes from the GetDisplay extension applied to the current State.
        /// </summary>
        public string StateForDisplay => State.GetDisplay();
        public string HallName { get; set; }
        public DateTime? LastReserveStartDate { get; set; }
        public DateTime? LastReserveEndDate { get; set; }
        public string LastReserveTafsilName { get; set; }
        public string LastReserveDescription { get; set; }
        public int LastReservePeopleCount { get; set; }
        public int LastReserveNumber { get; set; }
    }
}
