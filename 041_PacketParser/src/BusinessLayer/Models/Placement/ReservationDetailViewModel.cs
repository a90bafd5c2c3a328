/*
 * Detail row of a reservation implementing IReservationDetail. It holds the placement, people
 * count, start and end dates, an optional OrderGuid, a description, its own Guid and MasterGuid.
 */
using PacketParser.Entities.Interfaces.Accounting.Reservation;
using System;

namespace PacketParser.BusinessLayer.Models.Placement
{
    public class ReservationDetailViewModel : IReservationDetail
    {
        public Guid PlacementGuid { get; set; }
        public int PeopleCount { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public Guid? OrderGuid { get; set; }
        public string Description { get; set; }

        public Guid Guid { get; set; }

        public Guid MasterGuid { get; set; }
    }
}
