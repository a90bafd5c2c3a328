/*
 * Declares a status log entry for the record named by AsGuid and AsType, holding old and new int
 * statuses, a date, an Ordinal and an optional cashier.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.Factor
{
    public interface ISanadStatusLog:IHasGuid,IHasModified,IHasStatus,IHasJustGuid
    {
        System.Guid AsGuid { get; set; }
        Document AsType { get; set; }
        System.Guid? CashierGuid { get; set; }
        int OldStatus { get; set; }
        int NewStatus { get; set; }
        DateTime DateM { get; set; }
        int Ordinal { get; set; }
    }
}
