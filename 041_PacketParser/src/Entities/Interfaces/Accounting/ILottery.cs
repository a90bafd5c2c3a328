/*
 * Declares a record that links a TafsilGuid and a CashierGuid with a LotteryStatus and a DateM
 * time. Its PardakhtGuid may be null.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
    public interface ILottery : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid TafsilGuid { get; set; }
        Guid CashierGuid { get; set; }
        Guid? PardakhtGuid { get; set; }
        DateTime DateM { get; set; }
        LotteryStatus Status { get; set; }
        string Description { get; set; }
    }

}
