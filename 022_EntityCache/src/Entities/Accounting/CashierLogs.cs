/*
 * Records one logged action, keyed by Guid. CashierGuid, SanadGuid, SanadType, Action and Part are
 * stored as plain columns beside the IDeliverableEntity delivery fields.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;
using System;

namespace EntityCache.Entities.Accounting
{
    public class CashierLogs : IDeliverableEntity, IHasJustGuid
    {
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid SanadGuid { get; set; }
        /// <summary>
        /// sqlite-net stores enum members such as SanadType, Action and Part as their underlying
        /// integer values. Reordering or renumbering those enums changes the meaning of rows
        /// already saved.
        /// </summary>
        public EnLog SanadType { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime DateM { get; set; }
        public Guid CashierGuid { get; set; }
        public string Ser_OLD { get; set; }
        public string Ser_New { get; set; }
        public ENAction Action { get; set; }
        public Document Part { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
    }
}
