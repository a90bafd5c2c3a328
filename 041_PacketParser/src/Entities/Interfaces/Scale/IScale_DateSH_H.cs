/*
 * Declares a per-scale record with a factor number, an update date and an int BatchGuid.
 */
using System;

namespace PacketParser.Entities.Interfaces.Scale
{
    public interface IScale_DateSH_H:IHasGuid,IHasModified,IHasStatus,IHasJustGuid
    {
        Guid ScaleGuid { get; set; }
        int FactorNumber { get; set; }
        DateTime UpdateDate { get; set; }
        int BatchGuid { get; set; }
    }
}
