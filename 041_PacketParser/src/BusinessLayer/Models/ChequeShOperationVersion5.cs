/*
 * Record of one status change on a cheque. It gives when the change happened, which cashier made
 * it and under which SanadNo, the change from OldState to NewState, and an Ordinal.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.BusinessLayer.Models
{
    public class ChequeShOperationVersion5
    {
        #region Props
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public Guid CashierGuid { get; set; }
        public int SanadNo { get; set; }
        public Guid ChequeGuid { get; set; }
        public ENCheckSHStatus NewState { get; set; }
        public ENCheckSHStatus OldState { get; set; }
        public short Ordinal { get; set; }
        #endregion
    }
}
