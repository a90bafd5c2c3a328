/*
 * Declares one decimal Price at a DateM time, linked back to its record through DecimalGuid.
 */
using System;
namespace PacketParser.Entities.Interfaces.Accounting
{
    public interface IDecimalUpdates : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid DecimalGuid { get; set; }
        DateTime DateM { get; set; }
        decimal Price { get; set; }
    }
}
