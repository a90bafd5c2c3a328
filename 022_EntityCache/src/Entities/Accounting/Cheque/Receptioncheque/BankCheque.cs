using System;
using PacketParser.Entities.Interfaces;
using Entities.Interfaces.Accounting.Cheque.Receptioncheque;

namespace EntityCache.Entities.Accounting.Cheque.Receptioncheque
{
    /// <summary>
    /// Record of a received cheque going to a bank; GuidCheque names the cheque.
    /// </summary>
    public class BankCheque : IBankCheque
    {
        public Guid GuidCheque { get; set; }
        public Guid GuidBank { get; set; }
        public DateTime DateM { get; set; }
        public Guid UserGuid { get; set; }
        public int SanadNO { get; set; }
        /// <summary>
        /// SanadSt is a short here, while PrdAnbarGardani uses the SanadSt enum.
        /// </summary>
        public short SanadSt { get; set; }
        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime DateSabt { get; set; }

        /// <summary>
        /// So far, there is no need for this variable. But we save it in the database.
        /// </summary>
        public bool Avale2re_Transfer { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
    }
}
