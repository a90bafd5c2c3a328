/*
 * SQLite-net row for a cheque book, keyed by Guid. A new instance starts with Modified set to its
 * construction time and Status set to true, while IsSaderShode starts false.
 */
using Entities.Interfaces.Accounting.Cheque;
using PacketParser.Entities.Interfaces;
using System;

namespace EntityCache.Entities.Accounting.Cheque
{
    public class ChequeBook : IChequeBook
    {
        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public string SerialNumber { get; set; }
        public Guid BankGuid { get; set; }
        public bool Status { get; set; } = true;
        public bool IsSaderShode { get; set; }
    }
}
