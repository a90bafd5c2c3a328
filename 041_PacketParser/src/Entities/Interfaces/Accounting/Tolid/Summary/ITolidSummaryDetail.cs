/*
 * Declares a Tolid summary line for one product and depot, with an optional TolidGuid and decimal
 * real, available and produced amounts.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.Tolid.Summary
{
    public interface ITolidSummaryDetail:IHasGuid,IHasModified,IHasStatus,IHasJustGuid,IHasMasterGuid
    {
        Guid ProductGuid { get; set; }
        Guid DepotGuid { get; set; }
        Guid? TolidGuid { get; set; }
        decimal RealAmount { get; set; }
        decimal AvailableAmount { get; set; }
        decimal ProducedAmount { get; set; }
    }
}
