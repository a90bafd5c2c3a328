/*
 * Contract for offline records: Guid, timestamp, cashier Guid, image bytes, description and
 * serial, layered over the Guid, modified and status interfaces.
 */
using System;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities.Interfaces.Department
{
    public interface ILkInfoOffline : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid Guid { get; set; }

        DateTime DateTime { get; set; }

        Guid CashierGuid { get; set; }

        byte[] Image { get; set; }

        string Description { get; set; }

        long LkSerial { get; set; }
    }
}
