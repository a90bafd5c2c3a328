/*
 * Holds one log entry for a change in a document's status: which document (AsGuid, AsType), the
 * old and new status numbers, its date, its ordinal, an optional cashier and an active flag.
 * Modified defaults to the local time the object is created, and the constructor only stores the
 * context key.
 */
using System;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Factor;

namespace EntityCache.Business.Accounting.Factor;

public class SanadStatusLogBusiness : ISanadStatusLog
{
    #region Props

    public DateTime Modified { get; set; } = DateTime.Now;

    public Guid Guid { get; set; }

    public Guid AsGuid { get; set; }

    public Document AsType { get; set; }

    public Guid? CashierGuid { get; set; }

    public string ContextGuid { get; set; }

    public int OldStatus { get; set; }

    public int NewStatus { get; set; }

    public DateTime DateM { get; set; }

    public int Ordinal { get; set; }

    public bool Status { get; set; }

    #endregion Props

    #region Functions

    public SanadStatusLogBusiness(string contextGuid)
    {
        this.ContextGuid = contextGuid;
    }

    #endregion Functions
}
