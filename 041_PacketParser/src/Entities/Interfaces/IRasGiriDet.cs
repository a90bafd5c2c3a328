/*
 * Declares a decimal Price and a decimal Enheraf with a Description and a DateM time.
 */
using System;

namespace PacketParser.Entities.Interfaces
{
    public interface IRasGiriDet : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        decimal Price { get; set; }
        decimal Enheraf { get; set; }
        string Description { get; set; }
        DateTime DateM { get; set; }
    }

}
