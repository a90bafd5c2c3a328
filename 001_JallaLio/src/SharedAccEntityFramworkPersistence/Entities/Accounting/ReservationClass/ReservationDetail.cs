/*
 * Maps one row of Acc_ReservationDetail: one Placement booked from StartDate to EndDate for
 * PeopleCount people, under the Reservation given by MasterGuid.
 */
using PacketParser.Entities.Interfaces.Accounting.Reservation;
using System;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using JallaLio.Entities;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.ReservationClass
{
    [Table("Acc_ReservationDetail")]
    public class ReservationDetail : IReservationDetail
    {
        [Key]
        public Guid Guid { get; set; }
        public Guid MasterGuid { get; set; }
        public Guid PlacementGuid { get; set; }
        /// <summary>
        /// This is separate from the header's OrderGuid, so each detail may point at its own Order
        /// or at none.
        /// </summary>
        public Guid? OrderGuid { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Description { get; set; }
        public int PeopleCount { get; set; }


        #region Navigation

        public Reservation MasterItem { get; set; }

        public Placement PlacementItem { get; set; }
        public Order OrderItem { get; set; }
        #endregion
    }
}
