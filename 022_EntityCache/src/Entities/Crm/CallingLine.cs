/*
 * Internal Guid-keyed record tying a line number on a device of a named computer to a Number and a
 * CashierGuid. Its Status is a settable bool stored as a column.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Crm;
using SQLite;
using System;

namespace EntityCache.Entities.Crm
{
    class CallingLine : ICallingLine, IHasJustGuid
    {
        [PrimaryKey]
        public Guid Guid { get; set; }
        public string ComputerName { get; set; }
        public short DeviceNumber { get; set; }
        public short LineNumber { get; set; }
        public string Number { get; set; }
        public bool IsCo { get; set; }
        public Guid CashierGuid { get; set; }
        public bool Status { get; set; }
        public DateTime Modified { get; set; }
    }
}
