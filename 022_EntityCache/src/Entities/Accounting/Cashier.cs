/*
 * Holds one Guid-keyed cashier row for the local SQLite cache, together with the delivery fields
 * of IDeliverableEntity. Shift times live in one JSON text column, StrCashierTime, and are reached
 * as a typed list through CashierTime.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using SQLite;
using System;
using System.Collections.Generic;

namespace EntityCache.Entities.Accounting
{
    public class Cashier : ICashier, IDeliverableEntity
    {
        [PrimaryKey]
        public Guid Guid { get; set; }
        public Guid UserGuid { get; set; }
        public DateTime Modified { get; set; }
        public string Name { get; set; }
        public string UserName { get; set; }
        public byte[] HashedPassword { get; set; }
        public string Description { get; set; }
        public DateTime DateM { get; set; }
        public bool Status { get; set; }
        public string StrCashierTime { get; set; }
        public string Setting { get; set; }
        /// <summary>
        /// Not a column. The getter parses StrCashierTime again on every read, and the setter
        /// rewrites that text. Edits to a list returned by the getter are kept only once the list
        /// is assigned back.
        /// </summary>
        [Ignore]
        public List<CashierTime> CashierTime { get=> StrCashierTime.FromJson<List<CashierTime>>();  set=> StrCashierTime = value.ToStringJson(); }

        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }
    }
}
