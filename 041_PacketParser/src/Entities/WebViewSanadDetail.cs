/*
 * A plain data holder for one document row. All members are auto-properties; Status starts true
 * and the rest start at their type's default, so Debit and Credit are 0 until set.
 */
using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// One row of a document (sanad) as the document view shows it.
    /// </summary>
    public class WebViewSanadDetail : Serializable<WebViewSanadDetail>, IViewSanadDetail
    {
        public DateTime DateM { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Nullable, but AsType next to it is a non-nullable enum, so AsType still holds its zero
        /// value when AsGuid is null.
        /// </summary>
        public Nullable<Guid> AsGuid { get; set; }
        public Document AsType { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public int SanadNo { get; set; }
        public SanadSt SanadSt { get; set; }
        public decimal Qt { get; set; }
        public Nullable<Guid> DecimalGuid { get; set; }
        public string RowDesc { get; set; }
        public Guid KolGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Nullable<Guid> TafsilGuid { get; set; }
        public Nullable<Guid> TafsilGuid2 { get; set; }
        public Nullable<Guid> TafsilGuid3 { get; set; }
        public Nullable<Guid> TafsilGuid4 { get; set; }
        public Guid CashierGuid { get; set; }
        public string Serial { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Starts true for a new object, not at the bool default false.
        /// </summary>
        public bool Status { get; set; } = true;
        public ServerStatusForClient ServerStatus { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public DateTime? DeliveryDate { get; set; }
        /// <summary>
        /// Held as a string, unlike the Guid members, so nothing checks that it parses as a Guid.
        /// </summary>
        public string ContextGuid { get; set; }
    }
}
