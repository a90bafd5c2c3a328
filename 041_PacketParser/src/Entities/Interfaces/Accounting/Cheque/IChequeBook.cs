/*
 * Contract for a cheque book record with SerialNumber, BankGuid and IsSaderShode, plus the members
 * of four inherited interfaces.
 */
using PacketParser.Entities.Interfaces;
using System;

namespace Entities.Interfaces.Accounting.Cheque
{
    public interface IChequeBook : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        public string SerialNumber { get; set; }
        public Guid BankGuid { get; set; }
        public bool IsSaderShode { get; set; }
    }
}
