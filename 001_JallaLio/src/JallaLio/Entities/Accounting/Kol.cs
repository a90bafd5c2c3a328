/*
 * Stores the Kol level of the account tree in Acc_Kol. Each row belongs to one HesabGroup and owns
 * Moein rows through Moeins. The row also carries the IDeliverableEntity fields and a raw
 * GardeshHesab byte array. Both of its date properties, DateM and Modified, are clamped on write.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;

namespace JallaLio.Entities.Accounting
{
    [Table("Acc_Kol")]
    public class Kol : IKol, IDeliverableEntity
    {
        [Key]
        public Guid Guid { get; set; }
        [Required]
        public string Name { get; set; }
        public Guid GroupGuid { get; set; }
        public ENMahiat Mahiat { get; set; }
        public int Code { get; set; }
        public bool Status { get; set; }
        [Required]
        public string Description { get; set; }
        public bool System { get; set; }
        public decimal Account { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        /// <summary>
        /// Nullable, so a row may hold no delivery date at all.
        /// </summary>
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        [NotMapped]
        private DateTime _DateM;
        /// <summary>
        /// Same clamp as Modified: DateM is never set earlier than twenty years before now, so a
        /// default DateTime becomes that bound.
        /// </summary>
        public DateTime DateM
        {
            get { return _DateM; }
            set
            {
                DateTime dt;
                dt = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _DateM = dt;
            }
        }

        public byte[] GardeshHesab { get; set; }
        [NotMapped]
        private DateTime _modified;
        public DateTime Modified
        {
            get { return _modified; }
            set
            {
                DateTime dt;
                dt = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = dt;
            }
        }

        public HesabGroup HesabGroup { get; set; }
        
        public ICollection<Moein> Moeins { get; set; }
        public ICollection<GardeshTafsil> GardeshTafsils { get; set; }
        /// <summary>
        /// Moein also declares GardeshTafsils and SanadDetails, so these record types can be
        /// reached from either level of the tree.
        /// </summary>
        public ICollection<ViewSanadDetail> SanadDetails { get; set; }

    }
}
