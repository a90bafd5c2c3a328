/*
 * Links a cashier log to a stored file through its file info Guid.
 */
using System;

namespace PacketParser.Entities.MetaData.CashierLog
{
    public class CashierLogMetaData
    {
        public Guid FileInfoGuid { get; set; }
    }
}
