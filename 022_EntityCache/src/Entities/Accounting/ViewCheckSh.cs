/*
 * Stores one check row keyed by Guid, with its ENCheckSHStatus state, dates in both text and
 * DateTime form, and the IDeliverableEntity delivery fields.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using SQLite;
using System;

namespace EntityCache.Entities.Accounting
{
    public class ViewCheckSh : IViewCheckSh, IDeliverableEntity
    {
        [PrimaryKey]
        public Guid Guid { get; set; }
        public string Number { get; set; }
        public decimal Price { get; set; }
        public ENCheckSHStatus Status { get; set; }
        /// <summary>
        /// Kept out of the table by Ignore. Every instance reports true through IHasStatus,
        /// whatever ENCheckSHStatus value Status holds.
        /// </summary>
        [Ignore]
        bool IHasStatus.Status { get { return true; } }
        public string DateSarresid { get; set; }
        public string BankName { get; set; }
        public string ST { get; set; }
        public string CustomerFullName { get; set; }
        public string PardakhtDate { get; set; }
        public int IDSanad { get; set; }
        public Guid GuidSanad { get; set; }
        public bool Aval2re { get; set; }
        /// <summary>
        /// DateSarresidM is the DateTime beside the text DateSarresid. The two are set
        /// independently, so callers must keep them matching.
        /// </summary>
        public DateTime DateSarresidM { get; set; }
        public string PardakhtDesc { get; set; }
        public DateTime Modified { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }
    }
}
