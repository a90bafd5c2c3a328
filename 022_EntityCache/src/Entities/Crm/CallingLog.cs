/*
 * Stores one call record, internal to this assembly and keyed by Guid. It holds caller and dialed
 * numbers, ring count, pick-up and hang-up times, Version and CalcedNumber, and the
 * IDeliverableEntity delivery fields.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Crm;
using SQLite;
using System;

namespace EntityCache.Entities.Crm
{
    class CallingLog : ICallingLog, IDeliverableEntity, IHasJustGuid
    {
        [PrimaryKey]
        public Guid Guid { get; set; }
        public Guid? TicketGuid { get; set; }
        public string Uuid { get; set; }
        public string CallerIdNumber { get; set; }
        public short Rings { get; set; }
        public string DialedNumber { get; set; }
        /// <summary>
        /// PickUpDateM and HangUpDateM are nullable and may stay null. DateM is a non-nullable
        /// DateTime that holds DateTime.MinValue if never assigned.
        /// </summary>
        public DateTime? PickUpDateM { get; set; }
        public DateTime? HangUpDateM { get; set; }
        public DateTime DateM { get; set; }
        public Guid? CoGuid { get; set; }
        public Guid? ExGuid { get; set; }
        public EnumNotification Status { get; set; }
        /// <summary>
        /// Ignored as a column. IHasStatus reports true only when Status is
        /// EnumNotification.ConversationFinished and false for every other value.
        /// </summary>
        [Ignore]
        bool IHasStatus.Status { get { return Status == EnumNotification.ConversationFinished; } }
        public bool IsIncoming { get; set; }
        public bool IsCompleteCall { get; set; }
        public string Description { get; set; }
        public string DateSh { get; set; }
        public DateTime Modified { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

        public int Version { get; set; }
        public long CalcedNumber { get; set; }
    }
}
