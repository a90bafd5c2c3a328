/*
 * Maps one row of Acc_Reservation, a reservation header for a Tafsil made at a Cashier. It may
 * also link to an Order and a Reception, and it holds a date, a Number, a description and the
 * IDeliverableEntity delivery fields. Its ReservationDetail rows are reached through Details.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Reservation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using JallaLio.Entities.Accounting;
using JallaLio.Entities;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.ReservationClass
{
    [Table("Acc_Reservation")]
    public class Reservation : IReservation, PacketParser.Entities.Interfaces.IDeliverableEntity
    {
        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public Guid TafsilGuid { get; set; }
        /// <summary>
        /// OrderGuid and ReceptionGuid are nullable, so a reservation can exist without an order or
        /// a reception, while TafsilGuid and CashierGuid are not nullable.
        /// </summary>
        public Guid? OrderGuid { get; set; }
        public Guid CashierGuid { get; set; }
        public Guid? ReceptionGuid { get; set; }
        public string Description { get; set; }
        public DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                // Uses the same twenty-year floor as the other entities: an unset or older value
                // is raised to now minus twenty years.
                DateTime val = ((value < DateTime.Now.AddYears(-20)) ? DateTime.Now.AddYears(-20) : value);
                _modified = val;
            }
        }

        public bool Status { get; set; }

        public int Number { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        #region Navigation

        public Tafsil TafsilItem { get; set; }
        public Order OrderItem { get; set; }
        public Cashier CashierItem { get; set; }
        public Reception ReceptionItem { get; set; }

        public ICollection<ReservationDetail> Details { get; set; }

        #endregion
    }
}
