/*
 * Slimmer entry contract with an account and its type, a due date, an amount and a payment link
 * instead of reception details.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.Aghsat
{
    public interface IAghsatSh : IHasGuid,IHasModified,IHasStatus, IHasJustGuid
    {
        Guid Guid { get; set; }
        int ID2 { get; set; }
        Guid HGuid { get; set; }
        HesabType HType { get; set; }
        string Description { get; set; }
        DateTime DateSarresid { get; set; }
        DateTime DateM { get; set; }
        Guid UGuid { get; set; }
        Guid PardakhtGuid { get; set; }
        decimal Price { get; set; }

    }
}
