/*
 * Identifies one calling line by computer, device and line numbers, with its number, a flag and
 * its cashier.
 */
using PacketParser.Entities.Interfaces.Accounting.Crm;
using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// Also derives from the generic Serializable base, closed over this same type.
    /// </summary>
    public class WebCallingLine : Serializable<WebCallingLine>, ICallingLine
    {

        public Guid Guid { get; set; }

        public DateTime Modified { get; set; }

        public string ComputerName { get; set; }

        public short DeviceNumber { get; set; }

        public short LineNumber { get; set; }

        public string Number { get; set; }

        public bool IsCo { get; set; }

        public Guid CashierGuid { get; set; }

        public bool Status { get; set; }
    }
}
